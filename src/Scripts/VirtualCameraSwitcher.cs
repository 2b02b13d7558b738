/*
 * Keeps a static list of Cinemachine virtual cameras and switches between them by setting the
 * chosen camera's priority to 10 and dropping every other registered, non-null camera to 0.
 * Cameras join and leave the list through Register and Unregister, and SwitchCamera records the
 * chosen one so IsActiveCamera can compare against it.
 */
using Cinemachine;
using System.Collections.Generic;
namespace Scripts
{
    public static class VirtualCameraSwitcher
    {
        private static List<CinemachineVirtualCamera> listOfCams = new List<CinemachineVirtualCamera>();
        public static CinemachineVirtualCamera currentCamera = null;

        public static bool IsActiveCamera(CinemachineVirtualCamera camera)
        {
            return camera == currentCamera;
        }

        public static void SwitchCamera(CinemachineVirtualCamera camera)
        {
            camera.Priority = 10;
            currentCamera = camera;

            // The chosen camera is raised and recorded before these checks, so it still becomes
            // current when nothing is registered.
            if (listOfCams == null) return;
            if (listOfCams.Count == 0) return;

            foreach (CinemachineVirtualCamera cinemachineVirtualCamera in listOfCams)
            {
                if (cinemachineVirtualCamera != null)
                {
                    if (cinemachineVirtualCamera != camera)
                    {
                        if (cinemachineVirtualCamera.Priority != 0)
                        {
                            cinemachineVirtualCamera.Priority = 0;
                        }
                    }
                }

            }
        }
        public static void Register(CinemachineVirtualCamera camera)
        {
            listOfCams.Add(camera);
        }
        public static void Unregister(CinemachineVirtualCamera camera)
        {
            listOfCams.Remove(camera);
        }

    }
}
