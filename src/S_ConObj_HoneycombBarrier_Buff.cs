/*
 * Wall barrier that lasts ten one-second timer ticks and reflects enemy bullets back at their
 * owner. A refresh resets the count. At expiry it turns off its collider, renames itself, plays a
 * break sound and triggers its Destroy animation.
 */
using UnityEngine;
using System.Collections;

public class S_ConObj_HoneycombBarrier_Buff : S_Consumable
{
    private int _shieldDuration = 10;
    private int _currentTime;

    private Animator anim;

    private Vector3 flipRotation = new Vector3(-1, 1, 1);

    private void Start()
    {
        anim = GetComponent<Animator>();
        _currentTime = 0;
        StartCoroutine(StartShieldBuff());
    }

    private IEnumerator StartShieldBuff()
    {
        StartCoroutine(StartTimer());

        // Polls each frame, so RefreshBarrierTime can reset the counter mid-wait and extend the
        // shield by another 10 seconds.
        while (_currentTime < _shieldDuration)
        {
            yield return null;
        }

        DestroyObjBeforeAnim();
        anim.SetTrigger("Destroy");

    }

    private void DestroyObjBeforeAnim()
    {
        transform.GetComponent<BoxCollider2D>().enabled = false;
        // Renaming keeps the spawner's "(Clone)" lookup from refreshing a barrier that is already
        // breaking.
        transform.gameObject.name = "Destroyed Barrier";

        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SFX_Item_Honeycomb_Break);
        }
    }

    public void RefreshBarrierTime()
    {
        _currentTime = 0;
    }

    protected override void OnHitBullet(S_UnitBullet bullet)
    {
        // Special bullets and the owner's own bullets pass through unreflected.
        if (bullet.type == BulletType.SPECIAL || bullet.towerId == controllerTower.towerId)
            return;

        if (bullet.GetComponent<Rigidbody2D>() != null)
        {
            // Reversing the velocity sends the bullet straight back. The parent's body is used
            // when the bullet itself has none.
            bullet.GetComponent<Rigidbody2D>().velocity *= -1;
        }
        else if (bullet.transform.parent.GetComponent<Rigidbody2D>() != null)
        {
            bullet.transform.parent.GetComponent<Rigidbody2D>().velocity *= -1;
        }

        // Reassigning ownership makes the bullet count as the barrier owner's, so a second contact
        // passes through via the check above.
        bullet.towerId = controllerTower.towerId;

        bullet.transform.localScale = Vector3.Scale(bullet.transform.localScale, flipRotation);

        if (Locator.AudioManager != null)
        {
            Locator.AudioManager.PlaySound(GameDefine.AudioDefine.SFX_Item_Honeycomb);
        }

        if (bullet.visualInst != null)
        {
            bullet.visualInst.GetComponent<S_BulletVisual>().RepositionBullet();
        }
    }

    private IEnumerator StartTimer()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            _currentTime++;
            yield return null;
        }
    }
}
