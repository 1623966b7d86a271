// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): its gesture events and settings. There is no touch screen here,
// so no gesture event is raised.
using System.Collections.Generic;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public int fingerIndex;
        public Vector2 position;
        public GameObject pickedObject;

        // The touch's screen position at depth z in front of the main camera.
        public Vector3 GetTouchToWorldPoint(float z)
        {
            Vector3 screen = new Vector3(position.x, position.y, z);
            return Camera.main != null ? Camera.main.ScreenToWorldPoint(screen) : screen;
        }
    }

    public static class EasyTouch
    {
        public delegate void TouchStartHandler(Gesture gesture);
        public delegate void TouchUpHandler(Gesture gesture);
        public delegate void SimpleTapHandler(Gesture gesture);
        public delegate void DoubleTapHandler(Gesture gesture);

        public static event TouchStartHandler On_TouchStart;
        public static event TouchUpHandler On_TouchUp;
        public static event SimpleTapHandler On_SimpleTap;
        public static event DoubleTapHandler On_DoubleTap;

        private static readonly List<Camera> _cameras = new List<Camera>();
        private static bool _autoUpdatePickedObject = true;
        private static LayerMask _pickableLayers3D = 1;

        public static bool AutoUpdatePickedObject
        {
            get { return _autoUpdatePickedObject; }
        }

        /// <summary>
        /// The guiCam flag is ignored here, whereas EasyTouch records with each added camera
        /// whether it is a GUI camera.
        /// </summary>
        public static void AddCamera(Camera cam, bool guiCam)
        {
            if (cam != null && !_cameras.Contains(cam))
                _cameras.Add(cam);
        }

        public static void RemoveCamera(Camera cam)
        {
            _cameras.Remove(cam);
        }

        /// <summary>
        /// The body is empty in this stub, so the call changes nothing, whereas EasyTouch switches
        /// its automatic object picking on or off here.
        /// </summary>
        public static void SetEnableAutoSelect(bool enable)
        {
        }

        public static void SetAutoUpdatePickedObject(bool value)
        {
            _autoUpdatePickedObject = value;
        }

        public static LayerMask Get3DPickableLayer()
        {
            return _pickableLayers3D;
        }

        public static void Set3DPickableLayer(LayerMask mask)
        {
            _pickableLayers3D = mask;
        }
    }
}
