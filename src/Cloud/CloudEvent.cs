/*
 * Base for messages sent through CloudManager, tagged with a CloudKey that defaults to None. In
 * FullSerializer's opt-in mode, only members marked for serialization, such as fsProperty, are
 * written.
 */
using BRIREVAN.Events;
using BRIREVAN.Extensions;
using FullSerializer;

namespace BRIREVAN.Cloud
{
    [fsObject(MemberSerialization = fsMemberSerialization.OptIn)]
    public class CloudEvent: Event
    {

        public CloudEvent()
        {
            CloudKey = CloudKey.None;
        }

        public CloudKey CloudKey { get; set; }

        public override string ToString()
        {
            return "{0}, CloudKey {1}".Format2(base.ToString(), CloudKey);
        }
    }
}
