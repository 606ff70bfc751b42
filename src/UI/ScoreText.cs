using BRIREVAN.Extensions;

namespace BRIREVAN.UI
{
    /// <summary>
    /// Shows a score; updates count up (or down) to the new value.
    /// </summary>
    public class ScoreText : BaseText
    {
        /// <summary>
        /// Composite format of the score; "{0:n0}" gives group separators and no decimals.
        /// </summary>
        public string format = "{0:n0}";

        /// <summary>
        /// Seconds an update takes to count to its value.
        /// </summary>
        public float duration = 0.5f;

        private int score;

        /// <summary>
        /// The score shown; setting it shows the value at once.
        /// </summary>
        public int Score
        {
            get { return score; }
            set
            {
                score = value;
                Text.text = string.Format(format, value);
            }
        }

        /// <summary>
        /// Counts from the shown score to value over duration; at once while inactive.
        /// </summary>
        public void OnUpdate(int value)
        {
            StopAllCoroutines();
            if (isActiveAndEnabled)
            {
                StartCoroutine(this.ScoreTo(value, duration, AutoMotion.EaseType.OutSine));
            }
            else
            {
                Score = value;
            }
        }
    }
}
