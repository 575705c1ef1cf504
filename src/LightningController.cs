/*
 * Draws a chain of lightning that jumps from tile to tile, each time to the nearest tile still in
 * a shared list. Initialize places one segment and starts Go, which moves its end toward the goal.
 * On arrival, FindClosestToGo claims the nearest tile and spawns the next segment from that point,
 * passing itself as LastNode. When no tile is left, Clear destroys the chain backwards through
 * LastNode and Done, then restores the grid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LightningController : MonoBehaviour
{
    Vector3 GoalPos;
    Vector3 Location;

    GameObject LastNode;
    public float Speed;
    /// <summary>
    /// Node1 stays at the segment's start point, while Go moves Node2 to the travelling end point.
    /// </summary>
    public GameObject[] Node1;
    public GameObject[] Node2;

    /// <summary>
    /// The same list object is handed from segment to segment, so a tile removed here is also gone
    /// for every later segment.
    /// </summary>
    List<S_Tile> AllTile;
    S_Tile ini;

    private C_Grid _controllerGrid;

    public void FindClosestToGo(Vector3 Pos, List<S_Tile> allTile)
    {
        if (allTile.Count > 0)
        {
            ini = allTile[0];

            for (int i = 0; i < allTile.Count; i++)
            {
                if(allTile[i] == null)
                {
                    continue;
                }

                // The comparison is <=, so of tiles at equal distance the later one in the list
                // wins; a null ini is replaced by the first non-null tile.
                if (ini == null || Vector3.Distance(allTile[i].transform.position, Pos) <= Vector3.Distance(ini.transform.position, Pos))
                {
                    ini = allTile[i];

                }
            }

            if (ini == null)
            {
                // No usable tiles are left, so this segment finishes the whole chain.
                StartCoroutine(Clear());
                return;
            }

            GameObject lightning = Instantiate(Resources.Load<GameObject>("LightingGod"));
            lightning.transform.position = new Vector3(GoalPos.x, GoalPos.y, -2);

            LeanTween.rotateAroundLocal(ini.gameObject, Vector3.forward, 20, .2f).setEase(LeanTweenType.easeShake).setLoopClamp().setRepeat(5);

            // Removing the chosen tile before the next segment starts means no tile is struck
            // twice, and the chain shrinks until the list is empty.
            AllTile.Remove(ini.GetComponent<S_Tile>());
            ini.GetComponent<S_Tile>().lightninged = true;
            lightning.GetComponent<LightningController>().Initialize(new Vector3(GoalPos.x, GoalPos.y, -1), new Vector3(ini.transform.position.x, ini.transform.position.y, -1), AllTile, gameObject, _controllerGrid);
            
            if (Locator.AudioManager != null)
            {
                Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_Tile_Lightning);
            }
        }
        else
        {
            StartCoroutine(Clear());
        }
    }

    IEnumerator  Clear()
    {
        // The 0.7 second wait lets the last segment's glow and the tile shake play before anything
        // is removed.
        yield return new WaitForSeconds(0.7f);

        _controllerGrid.ActivedCrystal.ClearableInfo.Clear();

        _controllerGrid.SpawnNewTile(_controllerGrid.ActivedCrystal.XInfo, _controllerGrid.ActivedCrystal.YInfo, TileType.EMPTY, ColorType.ANY);

        if (LastNode != null)
            LastNode.GetComponent<LightningController>().Done();

        _controllerGrid.gridInteractable = true;

        _controllerGrid.CreateTileClearEffect(_controllerGrid.ActivedCrystal.transform.position, ColorType.ANY);

        SoxLtnRecycle[] recycles = FindObjectsOfType<SoxLtnRecycle>();

        for (int i = 0; i < recycles.Length; i++)
        {
            Destroy(recycles[i].gameObject);
        }

        LightningGlow[] glows = FindObjectsOfType<LightningGlow>();

        for (int i = 0; i < glows.Length; i++)
        {
            Destroy(glows[i].gameObject);
        }

        // Destroy takes effect at the end of the frame, so the grid calls below still run.
        Destroy(gameObject);

        _controllerGrid.IsFilling = false;
        _controllerGrid.ClearColor(_controllerGrid.ColorClear);
        
        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SOUND_SFX_TileClear_Lightning);
        }
    }

    public void Done()
    {
        // The call recurses back along LastNode links to the first segment, so every segment in
        // the chain is destroyed.
        if (LastNode != null)
            LastNode.GetComponent<LightningController>().Done();

        Destroy(this.gameObject);


    }

    /// <summary>
    /// Node1 and Node2 must be the same length, because both are indexed with Node1's count.
    /// </summary>
    public void Initialize(Vector3 initialPos, Vector3 goalPos, List<S_Tile> a, GameObject lastNode, C_Grid controllerGrid)
    {
        LastNode = lastNode;

        AllTile = a;

        Location = initialPos;

        GoalPos = goalPos;

        _controllerGrid = controllerGrid;

        for (int i = 0; i < Node1.Length; i++)
        {
            Node1[i].transform.position = initialPos;
            Node2[i].transform.position = initialPos;
        }

        StartCoroutine(Go());
    }


    IEnumerator Go()
    {
        while (true)
        {
            // Location keeps z at 0 and GoalPos has z -1, so this distance is at most 1 only when
            // x and y both match the goal exactly.
            if(Vector3.Distance(GoalPos, Location) <= 1)
            {
                GameObject glow =  Instantiate(Resources.Load<GameObject>("glow"), GoalPos, Quaternion.identity);

                glow.transform.eulerAngles = new Vector3(90, 0, 0);

                FindClosestToGo(GoalPos, AllTile);
               
                
                break;
            }

            float moveX = GoalPos.x - Node1[0].transform.position.x;
            float moveY = GoalPos.y - Node1[0].transform.position.y;

            // The step is split by each axis's share of |dx|+|dy|, measured from Node1[0] at the
            // start. For dx=3 and dy=4, x moves 3/7 and y moves 4/7 of Speed*deltaTime, so both
            // axes reach the goal together.
            float percentX = Mathf.Abs(moveX) / (Mathf.Abs(moveX) + Mathf.Abs(moveY));
            float percentY = Mathf.Abs(moveY) / (Mathf.Abs(moveY) + Mathf.Abs(moveX));

            Location = new Vector3(Mathf.MoveTowards(Location.x, GoalPos.x, Speed * Time.deltaTime * percentX), 
                Mathf.MoveTowards(Location.y, GoalPos.y, Speed * Time.deltaTime * percentY), 
                0);

            for (int i = 0; i < Node2.Length; i++)
            {
                Node2[i].transform.position = Location;
            }

            // Waiting for one frame's deltaTime gives about one step per frame.
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }


   

}
