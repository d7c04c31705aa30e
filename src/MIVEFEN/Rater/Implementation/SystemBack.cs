/*
 * Base for components that react to the Escape key; each subclass decides what the key does.
 */
using UnityEngine;

namespace MIVEFEN.Rater.Implementation
{
    public abstract class SystemBack : MonoBehaviour
    {
        protected void Update()
        {
            // GetKey is true on every frame the key is held, so OnEscapeClicked runs once per
            // frame for as long as the key is down.
            if (Input.GetKey(KeyCode.Escape))
            {
                OnEscapeClicked();
            }
        }

        protected abstract void OnEscapeClicked();
    }
}
