/*
 * Holds a scene's path and its list of screens for FullSerializer, which stores only the members
 * marked fsProperty; Name is derived from Path and is not stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIREVAN.Events;
using FullSerializer;

namespace BRIREVAN.UI
{
    [fsObject(MemberSerialization = fsMemberSerialization.OptIn)]
    public class SceneMetadata
    {
        [fsProperty]
        public List<ScreenMetadata> Screens { get; set; }

        [fsProperty]
        public string Path { get; set; }

        public string Name { get { return GetName(); } }

        public SceneMetadata()
        {
            Initialize();
        }

        /// <summary>
        /// The constructor calls this virtual method, so Screens starts as an empty list and
        /// ToString can read its Count.
        /// </summary>
        public virtual void Initialize()
        {
            this.Screens = new List<ScreenMetadata>();
        }

        /// <summary>
        /// Keeps the text after the last slash and before the first dot, so "Scenes/Main.unity"
        /// gives "Main"; a null or empty Path gives null.
        /// </summary>
        protected string GetName()
        {
            if(string.IsNullOrEmpty(Path))
            {
                return null;
            }

            var name = Path.Split('/').Last();

            return name.Split('.').First();
        }

        public override string ToString()
        {
            return string.Format("{0}, Path {1}, Screens.Count {2}", base.ToString(), this.Path, this.Screens.Count);
        }
    
    }
}
