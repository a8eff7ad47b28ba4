/*
 * Loops the animator's GameObject: after 4 seconds it is hidden, stays hidden 12 seconds, then
 * shows again.
 */
#region

using System;
using System.Collections;
using Assets.scripts.All;
using Assets.scripts.MainMenu;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

#endregion


namespace Assets.scripts.ScensControllers
{
    internal class AnimController : MonoBehaviour
    {
        public Animator anim;
   

        private void Start()
        {
            StartCoroutine(_anim());
        }

        /// <summary>
        /// Deactivating this component's own GameObject stops this coroutine, so anim should sit on
        /// another object.
        /// </summary>
        private IEnumerator _anim()
        {
            while (true)
            {
                yield return new WaitForSeconds(4f);
                anim.gameObject.SetActive(false);
                yield return new WaitForSeconds(12f);
                anim.gameObject.SetActive(true);
            }
        }
    }
}
