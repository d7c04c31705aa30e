// Stand-in for the Google Play Games plug-in (GooglePlayGames; the sign-in service is not here):
// Activate does nothing; sign-in goes through UnityEngine's Social, which signs a local player in.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Activate()
        {
            return new PlayGamesPlatform();
        }
    }
}
