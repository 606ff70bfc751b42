/*
 * Shows a row of breadcrumb images and highlights one of them. A BreadcrumbHighlightEvent carries
 * the index and the crumb count; HighlightIndex rebuilds the crumbs from the prefab when the count
 * differs from the cached list, then colors the crumb at the index with the theme's options color
 * and every other crumb with its disabled color. The cached list is shared by GetCrumbs and
 * CreateCrumbs.
 */
using BRIREVAN.Events;
using BRIREVAN.Events.UI;
using BRIREVAN.Products;
using System;
using EventHandler=BRIREVAN.Events.EventHandler;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BRIREVAN.UI
{
    public class Breadcrumbs : EventHandler
    {
        public GameObject crumbPrefab;                                  // Prefab object to spawn for showing breadcrumb index

        private List<Image> crumbs;                                     // Cached list of interactable images

        public List<Image> Crumbs { get { return GetCrumbs(); } }
        
        public override void SubscribeEvents()
        {
            Events.AddListener<BreadcrumbHighlightEvent>(OnBreadcrumbHighlight);
        }

        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<BreadcrumbHighlightEvent>(OnBreadcrumbHighlight);
        }

        #region Event Handling

        private void OnBreadcrumbHighlight(BreadcrumbHighlightEvent e)
        {
            HighlightIndex(e.Index, e.CrumbCount);
        }

        #endregion

        #region API Methods

        /// <summary>
        /// Filled once on first access with every Image under this object, including inactive ones
        /// but not an Image on this object itself. After that only CreateCrumbs changes the list.
        /// </summary>
        protected List<Image> GetCrumbs()
        {
            if(crumbs == null)
            {
                crumbs = new List<Image>();
                Image[] images = GetComponentsInChildren<Image>(true);
                foreach(Image image in images)
                {
                    if(image.gameObject != gameObject)
                    {
                        crumbs.Add(image);
                    }
                }
            }
            return crumbs;
        }

        public void HighlightIndex(int index, int crumbCount)
        {
            // Example: three existing crumbs and an event with index 2 and count 5 destroy all
            // three and spawn five, then crumb 2 is highlighted.
            if(Crumbs.Count != crumbCount)
            {
                CreateCrumbs(crumbCount);
            }

            // Logs but carries on; the loop then highlights nothing, and a negative index also
            // leaves every crumb disabled without a log.
            if(index >= Crumbs.Count)
            {
                Log.Error(string.Format("Breadcrumbs.HighlightIndex(index: {0}, crumbCount: {1}) not enough crumbs for given index and crumbCount", index, crumbCount));
            }

            for (int i = 0; i < Crumbs.Count; i++)
            {
                Color c;
                if(i == index)
                {
                    c = Product.Instance.Theme.colors.colorOptions;
                }
                else
                {
                    c = Product.Instance.Theme.colors.colorDisabled;
                }

                Crumbs[i].color = c;
            }
        }

        #endregion

        #region Helpers

        private void CreateCrumbs(int count)
        {
            // Destroys each cached Image's own GameObject at once, so the old crumbs are gone
            // before new ones are parented here in the same call.
            for (int i = 0; i < Crumbs.Count; i++)
            {
                DestroyImmediate(Crumbs[i].gameObject);
            }

            Crumbs.Clear();
            for(int i = 0; i < count; i++)
            {
                GameObject go = Instantiate(crumbPrefab);
                go.name = string.Format("Crumb ({0})", i);
                // Unity keeps world position and scale by default when parenting, so local scale
                // is reset to one afterwards.
                go.transform.SetParent(transform);
                go.transform.localScale = Vector3.one;
                Image image = go.GetComponent<Image>();
                // A prefab without an Image leaves the list shorter than count, so every later
                // event with that count rebuilds the crumbs again.
                if(image != null)
                {
                    crumbs.Add(image);
                }
                else
                {
                    Log.Error(string.Format("Breadcrumbs.CreateCrumbs(count: {0}) failed to find crumb at i={1}", count, i));
                }
            }
        }

        #endregion
    }
}
