/*
 * Swaps a board editor view in for an existing UI panel each time OnGameEditorDisplay runs. With
 * no editor present it hides the panel, builds the "BoardEditor" prefab under this object, copies
 * the panel's scale and puts the editor first among its siblings. With an editor present it
 * destroys it at once, shows the panel again and unloads unused assets.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace BRIREVAN
{
    public class BoardEditor : Events.EventHandler
    {
        public GameObject Prefab { get; set; }
        public RectTransform panelToReplace;
         
        private RectTransform rectTransform;
        
        public BoardEditor()
        {
        }

        public override void SubscribeEvents()
        {
        }

        public override void UnsubscribeEvents()
        {
        }

        protected virtual void OnGameEditorDisplay(Events.GameEditor.GameEditorDisplayEvent e)
        {
            if(this.Prefab == null)
            {
                this.Load();
            }
            else
            {
                UnityEngine.Object.DestroyImmediate(this.Prefab);
                this.Prefab = null;
                this.panelToReplace.gameObject.SetActive(true);
                ApplicationHelper.UnloadUnusedAssets();
            }
        }

        protected virtual void Load()
        {
            this.panelToReplace.gameObject.SetActive(false);
            this.Prefab = Products.Product.CreatePrefab("BoardEditor", this.gameObject);
            this.Prefab.transform.localScale = this.panelToReplace.localScale;
            // The first sibling is drawn first in Unity UI, so the editor sits behind the parent's
            // later children.
            this.Prefab.transform.SetAsFirstSibling();
        }
    }
}
