using UnityEngine;

namespace Garvalia.GridMapping.Scripts.Camera
{
    /// <summary>
    /// Helps to display a single pixel from a texture grid aligned on screen properly.
    /// </summary>
    [RequireComponent(typeof(UnityEngine.Camera))]
    [ExecuteInEditMode]
    public class PixelPerfectOrthographicCamera : MonoBehaviour
    {
        /// <summary>
        /// Reference to the camera.
        /// </summary>
        private UnityEngine.Camera cameraComponent;

        /// <summary>
        /// Stores the number of pixels the texture is to occupy when off the screen.
        /// </summary>
        [SerializeField]
        private float pixelsPerUnit = 100;

        /// <summary>
        /// Stores the orthographic camera zoom amount.
        /// </summary>
        [SerializeField]
        private float zoom = 1;

        /// <summary>
        /// Gets or sets the number of pixels the texture is to occupy when off the screen.
        /// </summary>
        public float PixelsPerUnit
        {
            get
            {
                return this.pixelsPerUnit;
            }

            set
            {
                this.pixelsPerUnit = value;
            }
        }

        /// <summary>
        /// Gets or sets the orthographic camera zoom amount.
        /// </summary>
        public float Zoom
        {
            get
            {
                return this.zoom;
            }

            set
            {
                this.zoom = value;
            }
        }

        /// <summary>
        /// Called when the component is first created.
        /// </summary>
        public void Start()
        {
            this.cameraComponent = this.GetComponent<UnityEngine.Camera>();
        }

        /// <summary>
        /// Called by Unity run time when the object is to be updated.
        /// </summary>
        public void Update()
        {
            // calculate what the size of the camera should be in order for the texture property show properly when appearing on screen
            this.cameraComponent.orthographicSize = Screen.height / 2.0f / this.PixelsPerUnit / this.Zoom;
        }
    }
}
