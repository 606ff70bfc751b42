/*
 * Holds serializable tuning values for board animations, so Unity can show and save them on
 * whatever component holds an instance. Most animation kinds get an ease type and a duration.
 * There are also a fade target, scale factors for highlight and cursor position, and a general
 * time scale that defaults to 1.0.
 */
namespace BRIREVAN.Boards
{
    [System.Serializable]
    public class BoardAnimations
    {
        public AutoMotion.EaseType swapEaseType;
        public float swapDuration = 1.0f;
        public AutoMotion.EaseType moveEaseType;
        public float moveDuration = 1.0f;
        public AutoMotion.EaseType restoreEaseType;
        public float restoreDuration = 0.3f;
        public AutoMotion.EaseType clearEaseType;
        public float clearDuration = 1.0f;
        public AutoMotion.EaseType hintEaseType;
        public float hintDuration = 0.8f;
        public AutoMotion.EaseType highlightClearEaseType;
        public float highlightClearDuration = 1.0f;
        public AutoMotion.EaseType fadeToEaseType;
        public float fadeToTarget = 0.2f;
        public float fadeToDuration = 0.5f;
        public AutoMotion.EaseType highlightEaseType;
        public float highlightDuration = 0.5f;
        public float highlightScaleFactor = 1.1f;
        public AutoMotion.EaseType cursorPositionEaseType;
        public float cursorPositionDuration = 0.2f;
        public float cursorPositionScaleFactor = 1.05f;
        public float timeScale = 1.0f;

        public BoardAnimations()
        {
        }
    }
}
