/*
 * The player ball moves on a grid by swipes. Move reads mouse drags, turns a large enough drag
 * into one of four directions and raycasts to find the next wall. MoveTo then slides the ball
 * there over several frames and paints walkable blocks underneath through Check. isMoving blocks
 * new swipes until a slide and its landing effects finish.
 */
using System.Collections;
using DG.Tweening;
using ZALVALIX;
using UnityEngine;

namespace RS
{
    public class Ball : MonoBehaviour
    {
        private Vector3 lastPos;


        bool isMoving;

        // Update is called once per frame
        void Update()
        {
            Move();
        }
        private void Start()
        {
            // Reparents the ball under the blocks' parent and snaps it to whole local coordinates
            // at z 0, so it lines up with the block grid.
            transform.parent = FindObjectOfType<Block>().transform.parent;
            transform.localPosition = transform.localPosition.round().set(null, null, 0);
        }

        float speed => GameConfig.instance.baseData.ballSpeed;

        private void Move()
        {
            // Pressing, releasing, pausing or winning clears lastPos. The next held frame then
            // only records a start point, and no stale delta can cause a move.
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0) || Time.timeScale <= 0 || Singleton<GameManager>.instance.isVictory)
            {
                lastPos = Vector3.zero;
            }

            if (Input.GetMouseButton(0))
            {
                if (lastPos == Vector3.zero)
                {
                    lastPos = Input.mousePosition;
                    return;
                }
                else
                {
                    Vector2 dir = Input.mousePosition - lastPos;
                    lastPos = Input.mousePosition;

                    // A drag under 20 pixels between two frames is ignored while lastPos still
                    // advances, so a slow drag never adds up to a swipe.
                    if (dir.magnitude < 20) return;

                    Move(dir);
                }
            }
        }

        private void Move(Vector3 dir)
        {
            if (isMoving) return;
            // The dominant axis picks the direction, so a drag of (30, -10) becomes right. A tie,
            // such as a zero drag, does nothing.
            if (Mathf.Abs(dir.x) > Mathf.Abs(dir.y))
            {
                if (dir.x > 0)
                {
                    dir = Vector2.right;
                }
                else
                {
                    dir = Vector2.left;
                }
            }
            else if (Mathf.Abs(dir.y) > Mathf.Abs(dir.x))
            {
                if (dir.y > 0)
                {
                    dir = Vector3.up;
                }
                else
                {
                    dir = Vector3.down;
                }
            }
            else
                return;

            Ray ray = new Ray(transform.position, dir);
            // Layer mask 1 is the Default layer, where GridView keeps non-walkable blocks and not
            // walkable ones (those go to TransparentFX), so the ray stops only at walls.
            if (Physics.Raycast(ray, out RaycastHit hit, Mathf.Infinity, 1))
            {
                Collider coll = hit.collider;
                if (coll)
                {
                    // The target is one cell before the wall that was hit: a wall at x 5, hit
                    // while moving right, gives a destination at x 4.
                    StartCoroutine(MoveTo(coll.transform.position - dir, dir));
                }
            }
        }

        private void Check()
        {
            // Looks for blocks in a small sphere offset along z by zScale and paints any walkable
            // block found there.
            var colliders = Physics.OverlapSphere(transform.position + Vector3.forward * GameConfig.instance.baseData.zScale, 0.25f);
            if (colliders.Length > 0)
            {
                foreach (var item in colliders)
                {
                    Block block = item.GetComponent<Block>();
                    if (block == null) continue;

                    if (block.walkable)
                    {
                        block.isSplat = true;
                    }

                }
            }
        }

        IEnumerator MoveTo(Vector3 destination, Vector3 dir)
        {
            float t = 0;
            isMoving = true;
            Singleton<UI>.instance.isGameStarted = true;
            transform.rotation = Quaternion.Euler(0, 0, dir == Vector3.up ? 180 : dir == Vector3.right ? -90 : dir == Vector3.left ? 90 : 0);

            Vector3 start = transform.position;

            // The clamp keeps the step size finite for very short slides and caps it for long
            // ones.
            float dist = Mathf.Clamp((destination - start).magnitude, 0.1f, 8f);

            float near = 0.1f;

            while (t < 1)
            {
                // Each frame advances t by deltaTime * speed / dist. With dist 4 and speed 8, t
                // grows by 2 per second, so the slide takes about 0.5 seconds.
                t += Time.deltaTime / dist * speed;

                // Check runs both before and after each step, so blocks are painted at the old
                // position and at the new one.
                Check();

                transform.position = Vector3.Lerp(start, destination, t);
                Check();

                // The loop stops early within 0.1 units, and the position is snapped to the exact
                // destination afterwards.
                if (Vector3.Distance(transform.position, destination) < near)
                {
                    break;
                }
                yield return new WaitForEndOfFrame();
            }
            GetComponent<DOTweenAnimation>().DORestart(true);
            GameObject fx = Instantiate(Singleton<GameManager>.instance.hitEffect);
            fx.transform.position = transform.position;
            Destroy(fx, 1);
            Scripton<Native>.instance.Vibrate(5);
            transform.position = destination;
            yield return new WaitForEndOfFrame();
            // isMoving is cleared only after one more frame, so a swipe during the landing frame
            // is ignored.
            isMoving = false;
        }
    }
}
