// Stands in for Mono.Android's Android.Runtime.ResourceIdManager, which the generated
// Resource.Designer.cs classes call from their static constructors.
namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        // Android rewrites library resource ids to the app's; here the ids are the app's own
        // numbers already, so there is nothing to update.
        public static void UpdateIdValues()
        {
        }
    }
}
