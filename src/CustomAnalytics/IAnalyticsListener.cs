/*
 * The calls every analytics backend must accept; AnalyticsController forwards each game event to
 * one of these methods.
 */
namespace CustomAnalytics
{
    public interface IAnalyticsListener
    {
        void OnBuySkin(int skinId);
        void OnAmmunitionDepleted(int levelId);
        void OnLevelFinished(GameMode gameMode, int levelId);
        void OnRevivePressed();
        void OnReviveGranted();
        void OnReviveDenied();
        void OnSkipLevelDenied();
        void OnSkipLevelGranted();
    }
}
