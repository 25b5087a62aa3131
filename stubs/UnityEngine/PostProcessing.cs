// Stands in for Unity's post-processing package: a renderer effect, so only its switch and profile. Not the package.
namespace UnityEngine.PostProcessing
{
    public class PostProcessingProfile : ScriptableObject { }

    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }
}
