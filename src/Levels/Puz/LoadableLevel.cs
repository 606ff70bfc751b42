/*
 * Puzzle level whose Build adds nothing to the base Level build and returns itself, so its content
 * comes entirely from Level.
 */
using BRIREVAN.Extensions;
using BRIREVAN.Tokens;
using BRIREVAN.Random;

namespace BRIREVAN.Levels.Puz
{
    public class LoadableLevel 
        : Level
    {
        #region Constructors
        public LoadableLevel(int number)
            : base(number)
        {
        }

        public LoadableLevel(LevelMetadata metadata)
            : base(metadata)
        {
        }

        protected override Level Build()
        {
            base.Build();
            return this;
        }
        #endregion
    }
}
