using UnityEngine;
using Newtonsoft.Json;
using BRIREVAN.Events;
using BRIREVAN.SocialPlatforms;
using BRIREVAN.SocialPlatforms.IOS;

namespace BRIREVAN.Achievements {
    /// <summary>
    /// One achievement component. Its progress fields are written by AchievementManager after
    /// loading and reporting.
    /// </summary>
    public abstract class AchievementHandler : EventHandler, IResetable {
        #region Fields
        public AchievementDescriptionSerializer description;
        
        private bool completed;
        private double percentCompleted;
        #endregion

        #region Constructors
        protected AchievementHandler() : base() { }
        #endregion

        #region Properties
        public AchievementManager Achievements {
            get {
                return AchievementManager.Instance;
            }
        }
        
        public string Id {
            get { 
                return description.id;
            }
        }
        
        public string Title {
            get { 
                return description.title;
            }
        }
                
        public bool Completed {
            get {
                return GetCompleted(); 
            }

            set { 
                SetCompleted(value); 
            }
        }

        public bool Hidden {
            get {
                return GetHidden();
            }
        }

        public double PercentCompleted {
            get {
                return GetPercentCompleted();
            }
            set {
                SetPercentCompleted(value);
            }
        }
        #endregion

        #region Methods
        protected override void OnEnable() {
            base.OnEnable();
        }

        public override void SubscribeEvents() { }

        public override void UnsubscribeEvents() { }

        public virtual void Reset() {
            PercentCompleted = 0.0f;
            Completed = false;
        }

        private bool GetCompleted() { return completed; }
        /// <summary>
        /// A completed handler disables itself. Whether it still reacts to events depends on how
        /// EventHandler ties subscriptions to enabled.
        /// </summary>
        private void SetCompleted(bool value) {
            completed = value;
            enabled = !value;
        }
        /// <summary>
        /// Any progress or completion reveals the achievement. Otherwise its description decides
        /// whether it stays hidden.
        /// </summary>
        private bool GetHidden() {
            if(Completed || percentCompleted > 0) {
                return false;
            }
            return description.hidden;
        }

        private double GetPercentCompleted() { return percentCompleted; }
        private void SetPercentCompleted(double value) {
            percentCompleted = value;
        }

        public override string ToString() {
            return string.Format("Id: {0}, Title: {1}, Completed: {2}, Hidden {3}, enabled {4}",
                Id, Title, Completed, Hidden, enabled);
        }
        #endregion
    }
}
