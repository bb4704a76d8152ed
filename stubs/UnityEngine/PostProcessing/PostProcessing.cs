// A plain stand-in for the engine's post-processing package, not the package: the profile's
// depth-of-field settings that the scripts read and write.
namespace UnityEngine.PostProcessing
{
    public class DepthOfFieldModel
    {
        public struct Settings
        {
            public float focusDistance;
        }

        public Settings settings;
    }

    public class PostProcessingProfile : Object
    {
        public DepthOfFieldModel depthOfField = new DepthOfFieldModel();
    }

    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }

    public static class GraphicsUtils
    {
        public static void Destroy(Object obj) { Object.Destroy(obj); }
    }
}
