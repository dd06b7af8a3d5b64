// Stand-in for ScriptHookVDotNet 3's GTA.UI: tickers, help text and screen fades, written as
// tagged lines when they appear or change.
namespace GTA.UI
{
    public static class Notification
    {
        public static void PostTicker(string message, bool isImportant, bool cacheMessage)
        {
            GameState.Print("ticker", message.Replace("\n", " / "));
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A duration of -1 shows the text for this frame; shown again each frame, it stays.
        /// </summary>
        public static void ShowHelpText(string helpText, int duration = -1, bool beep = true, bool looped = false)
        {
            if (helpText != GameState.HelpText || GameState.Time > GameState.HelpTextEnd)
            {
                GameState.Print("help", helpText.Replace("\n", " / "));
            }
            GameState.HelpText = helpText;
            GameState.HelpTextEnd = GameState.Time + (duration < 0 ? GameState.FrameTime : duration);
        }

        public static bool IsFadingOut => GameState.FadingOut && GameState.Time < GameState.FadeEnd;
        public static bool IsFadedOut => GameState.FadingOut && GameState.Time >= GameState.FadeEnd;

        public static void FadeOut(int time) => Fade(true, time);
        public static void FadeIn(int time) => Fade(false, time);

        static void Fade(bool fadeOut, int time)
        {
            GameState.FadingOut = fadeOut;
            GameState.FadeEnd = GameState.Time + time;
            GameState.Print("fade", (fadeOut ? "out" : "in") + " over " + time + " ms");
        }
    }
}
