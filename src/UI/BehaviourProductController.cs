using BRIREVAN.Events;
using BRIREVAN.Extensions;
using BRIREVAN.Products;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BRIREVAN.UI
{
    // Used to enable / disable behaviours bespoked per product
    // Uses BitMaskAttribute to supply a nice dropdown list to select which product flags to exclude functionality on
        public class BehaviourProductController : BehaviourBase
        {
            // Reference to behavior to enable / disable.
            public MonoBehaviour behaviour;
            
            // Limits by product.
            [BitMask(typeof(ProductCode))]
            public ProductCode productsExcluded;

            public BehaviourProductController() { }

            #region MonoBehaviour Lifecycle

            /// <summary>
            /// Runs once, so the product code in effect at Awake decides the result.
            /// </summary>
            private void Awake()
            {
                // True when the current product code is in the excluded mask, which switches the
                // behaviour off. A product code of zero always counts as excluded, because HasFlag
                // of zero is always true.
                bool disableBehaviour = productsExcluded.HasFlag(Product.ProductCode);
                
                if(behaviour != null)
                {
                    behaviour.enabled = !disableBehaviour;
                }
                else
                {
                    Log.Error(string.Format("BehaviourProductController.Awake() behaviour is null"));
                }
            }

            #endregion
        }
    }
