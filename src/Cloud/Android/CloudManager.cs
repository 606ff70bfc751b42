/*
 * Android subclass of the cloud manager. Initialize defers to the base class, and SendMessage and
 * RequestKey have empty bodies.
 */
using UnityEngine;

namespace BRIREVAN.Cloud.Android
{
    public class CloudManager: BRIREVAN.Cloud.CloudManager
    {

        public CloudManager()
        {
            
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void SendMessage(CloudEvent e)
        {
            
        }



        public override void RequestKey(string key)
        {
            
        }


    }
}
