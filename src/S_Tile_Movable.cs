/*
 * Animates a grid tile between world positions. Move and MoveBackAndForth stop any running move
 * before starting theirs, so a tile runs one move at a time. MoveCoroutine sets the tile's grid
 * coordinates first, slides with growing speed, optionally bounces, and then clears isMoving and
 * calls the tile's OnTileDropEnd. MoveBackAndForthCoroutine goes to a target and back to the
 * tile's unchanged coordinates, then calls its own callback. Initialize must supply the grid
 * first, since both coroutines ask it for world positions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class S_Tile_Movable : MonoBehaviour {

    public delegate void OnMoveEnd();

    public bool firstDrop = true;

    /// <summary>
    /// These static fields are shared by every tile.
    /// </summary>
    public static float momentumSpeed;
    public static float shakeAmplitude;
    public static float shakeSpeed;
    /// <summary>
    /// The momentum check runs before the increase, so the final value can pass 0.5 by one frame's
    /// step.
    /// </summary>
    private static float MAX_MOMENTUM = 0.5f;
    private float _fillTime;

    public bool doingFill;
    public bool isMoving;

    public float _currentMomentum;

    private S_Tile tile;

    private IEnumerator moveCoroutine;

    private S_Tile[,] _gridTiles;
    private C_Grid _controllerGrid;
    private OnMoveEnd _onMoveEndCallback;

    #region Initialize
        private void Awake() {
            tile = GetComponent<S_Tile>();
        }

        public void Initialize(S_Tile[,] gridTiles, float fillTime, C_Grid controllerGrid) {
            _gridTiles = gridTiles;
            _fillTime = fillTime;
            _controllerGrid = controllerGrid;
        }
    #endregion

    #region Move
        public void Move(int newX, int newY, bool useMomentum, float initialSpeed, float time, bool doShake = true) {
            if(moveCoroutine != null) StopCoroutine(moveCoroutine);
            moveCoroutine = MoveCoroutine(newX, newY, useMomentum, initialSpeed, time, doShake);
            StartCoroutine(moveCoroutine);
        }

        public void MoveBackAndForth(int targetX, int targetY, float time, OnMoveEnd onMoveEndCallback = null) {
            if(moveCoroutine != null) StopCoroutine(moveCoroutine);
            moveCoroutine = MoveBackAndForthCoroutine(targetX, targetY, time, onMoveEndCallback);
            StartCoroutine(moveCoroutine);
        }

        private IEnumerator MoveBackAndForthCoroutine(int targetX, int targetY, float time, OnMoveEnd onMoveEndCallback = null) {
            isMoving = true;

            Vector3 startPos = transform.position;
            Vector3 endPos = _controllerGrid.GetWorldPosition(targetX, targetY);

            // Progress is t/time, which stays at or below 1. The loop can stop short of 1, so the
            // next line snaps the tile to the exact end.
            for(float t = 0; t <= 1.0f * time; t += Time.deltaTime) {
                tile.transform.position = Vector3.Lerp(startPos, endPos, t/time);
                yield return 0;
            }
            tile.transform.position = endPos;


            startPos = transform.position;
            // The tile returns to its own grid cell, which this coroutine never changes.
            endPos = _controllerGrid.GetWorldPosition(tile.XInfo, tile.YInfo);

            for(float t = 0; t <= 1.0f * time; t += Time.deltaTime) {
                tile.transform.position = Vector3.Lerp(startPos, endPos, t/time);
                yield return 0;
            }
            tile.transform.position = endPos;

            if(onMoveEndCallback != null) onMoveEndCallback();
            
            isMoving = false;
        }

        private IEnumerator MoveCoroutine(int newX, int newY, bool useMomentum, float initialSpeed, float time, bool doShake) {
            isMoving = true;
            // The coordinates change at the start, so grid logic sees the destination while the
            // tile is still sliding.
            tile.XInfo = newX;
            tile.YInfo = newY;
            _currentMomentum = initialSpeed;

            Vector3 startPos = transform.position;
            Vector3 endPos = _controllerGrid.GetWorldPosition(newX, newY);
            while(transform.position != endPos) {
                // The step is per frame, not scaled by deltaTime. For example, momentum 0.1 plus
                // time 0.05 moves 0.15 units per frame. MoveTowards never overshoots, so the
                // equality check ends the loop.
                transform.position = Vector3.MoveTowards(transform.position, endPos, _currentMomentum + time);
                yield return null;
                if(useMomentum && _currentMomentum < MAX_MOMENTUM) {
                    _currentMomentum += momentumSpeed * Time.deltaTime;
                }
            }

            if(doShake) {
                // The bounce runs only for a tile that has S_Tile_Clearable and is not clearing.
                // Otherwise it is skipped.
                S_Tile_Clearable clearInfo = GetComponent<S_Tile_Clearable>();

                float shakeCounter = 0;
                startPos = transform.position;
                endPos = transform.position;
                // The counter runs from 0 to about π, one half sine arc kept above the landing
                // spot by Abs. For example, an amplitude of 0.2 peaks 0.2 higher at π/2.
                while(shakeCounter < 3.141f) {
                    if(clearInfo != null) {
                        if(!clearInfo.IsClearing) {
                            endPos.y = startPos.y + Mathf.Abs(Mathf.Sin(shakeCounter) * shakeAmplitude);
                            tile.transform.position = endPos;
                            shakeCounter += (Time.deltaTime * shakeSpeed);
                            yield return null;
                        } else {
                            break;
                        }
                    } else {
                        break;
                    }
                }
                // Restores the landing position after a full or interrupted bounce.
                tile.transform.position = startPos;
            }

            // Cleared before the callback, which may start the next slide; otherwise that
            // slide looks idle and a bounce could stop it before it reports its landing.
            isMoving = false;

            // Invoke the callback if it exists
            if(tile.OnTileDropEnd != null) tile.OnTileDropEnd(tile);
        }
    #endregion
}
