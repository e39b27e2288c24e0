// Stand-in for the game's IContentPackProvider and the argument objects of its three loading steps.
using System.Collections;

namespace RoR2.ContentManagement
{
    public interface IContentPackProvider
    {
        string identifier { get; }
        IEnumerator LoadStaticContentAsync(LoadStaticContentAsyncArgs args);
        IEnumerator GenerateContentPackAsync(GetContentPackAsyncArgs args);
        IEnumerator FinalizeAsync(FinalizeAsyncArgs args);
    }

    /// <summary>
    /// ReportProgress discards its value in this stub; in the game it feeds loading progress.
    /// </summary>
    public class LoadStaticContentAsyncArgs { public void ReportProgress(float progress) { } }
    public class GetContentPackAsyncArgs { public ContentPack output = new ContentPack(); public void ReportProgress(float progress) { } }
    public class FinalizeAsyncArgs { public void ReportProgress(float progress) { } }
}
