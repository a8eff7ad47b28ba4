/*
 * Drag-scrolls a transform along one axis with the mouse or a touch. Start finds the farthest
 * child along that axis and stores it as a border. While the button is held, Update eases the
 * object toward its press-time position offset by the pointer's world-space drag. The _scroll
 * coroutine glides the object by a fraction of a distance and clamps it between zero and the
 * border.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace Assets.scripts.MainMenu
{
    class Scroll : MonoBehaviour
    {



        Vector3 _tempVector3;
        Vector3 _realTimeScroling;
        Vector3 _startSOPos;

        public Transform ScrolableObject;
        public enum Vector { Horizontal, Vertical }
        public Vector vector = Vector.Vertical;
        /// <summary>
        /// Starts at 0, so Start records only a child lower than 0 (vertical) or to the right of 0
        /// (horizontal).
        /// </summary>
        float _borderMin;
        float _time;
        bool _exit;

        void Start()
        {
            if (vector == Vector.Vertical)
            {
                // Vertical case: finds the lowest child y. It is later used through Mathf.Abs as
                // the upper scroll limit.
                for (int i = 0; i < ScrolableObject.childCount; i++)
                {
                    if (ScrolableObject.GetChild(i).position.y < _borderMin)
                    {
                        _borderMin = ScrolableObject.GetChild(i).position.y;
                    }
                }
            }
            else
            {
                // Horizontal case: finds the largest child x. It is later used negated as the left
                // scroll limit.
                for (int i = 0; i < ScrolableObject.childCount; i++)
                {
                    if (ScrolableObject.GetChild(i).position.x > _borderMin)
                    {
                        _borderMin = ScrolableObject.GetChild(i).position.x;
                    }
                }
            }
        }
        void Update()
        {


            // Snapshot at the press. Drag offsets are measured from this pointer world point and
            // this object position, not from the previous frame.
            if (Input.GetMouseButtonDown(0))
            {
                _tempVector3 = Input.mousePosition;
                _time = Time.time;
                // A new press sets _exit, which ends any glide that is running on its next step.
                _exit = true;
                _realTimeScroling = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                _startSOPos = ScrolableObject.position;
            }

            if (Input.GetMouseButton(0))
            {
                Vector3 _t = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                if (vector == Vector.Vertical)
                {
                    // Target is start position plus pointer movement, so the object follows the
                    // pointer. Dragging up by 2 units from y 0 gives a target of 2.
                    float _difference = _realTimeScroling.y - _t.y;
                    // Lerps from where ScrolableObject is toward the target by deltaTime*4 of the
                    // gap each frame.
                    ScrolableObject.position = Vector3.Lerp(ScrolableObject.position, new Vector3(ScrolableObject.position.x, _startSOPos.y - _difference, ScrolableObject.position.z), Time.deltaTime * 4);
                }
                else
                {
                    float _difference = _realTimeScroling.x - _t.x;
                    ScrolableObject.position = Vector3.Lerp(ScrolableObject.position, new Vector3(_startSOPos.x - _difference, ScrolableObject.position.y, ScrolableObject.position.z), Time.deltaTime * 4);
                }
            }
        }

        /// <summary>
        /// Returns at once when the absolute value of dt is over 1. Otherwise dt is the per-frame
        /// Lerp speed, and dy divided by 20 is the glide distance.
        /// </summary>
        IEnumerator _scroll(float dt, float dy)
        {
            if (Mathf.Abs(dt) > 1)
                yield break;

            Vector3 move = new Vector3(ScrolableObject.position.x, ScrolableObject.position.y, ScrolableObject.position.z);

            if (vector == Vector.Vertical)
            {
                move += new Vector3(0, dy / 20, 0);
            }
            else
            {
                move += new Vector3(dy / 20, 0, 0);
            }
            print(move + " " + ScrolableObject.position);
            // Stops within 0.1 units of the target and then snaps to it, because Lerp only
            // approaches the target and never reaches it.
            while (Vector3.Distance(move, ScrolableObject.position) > 0.1f)
            {
                if (_exit)
                    yield break;
                ScrolableObject.position = Vector3.Lerp(ScrolableObject.position, move, dt * Time.deltaTime);
                if (vector == Vector.Vertical)
                {
                    // Vertical limits are 0 and the absolute border. The position is clamped to
                    // the limit it crosses, and the glide ends.
                    if (ScrolableObject.position.y >= Mathf.Abs(_borderMin))
                    {
                        ScrolableObject.position = new Vector3(ScrolableObject.position.x, Mathf.Abs(_borderMin), ScrolableObject.position.z);
                        yield break;
                    }
                    if (ScrolableObject.position.y <= 0)
                    {
                        ScrolableObject.position = new Vector3(ScrolableObject.position.x, 0, ScrolableObject.position.z);
                        yield break;
                    }
                }
                else
                {
                    // Horizontal limits are minus the absolute border and 0. Any x at or beyond
                    // the border's magnitude snaps to the negative limit.
                    if (Mathf.Abs(ScrolableObject.position.x) >= Mathf.Abs(_borderMin))
                    {
                        ScrolableObject.position = new Vector3(-Mathf.Abs(_borderMin), ScrolableObject.position.y, ScrolableObject.position.z);
                        yield break;
                    }
                    if (ScrolableObject.position.x >= 0)
                    {
                        ScrolableObject.position = new Vector3(0, ScrolableObject.position.y, ScrolableObject.position.z);
                        yield break;
                    }
                }
                yield return null;
            }
            ScrolableObject.position = move;
        }
    }
}
