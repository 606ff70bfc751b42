// Stand-in for UnityEngine.SocialPlatforms.Impl.UserProfile and LocalUser: plain holders of a user's data.
using System;

namespace UnityEngine.SocialPlatforms.Impl
{
    public class UserProfile : IUserProfile
    {
        protected string m_UserName = "Uninitialized";
        protected string m_ID = "0";

        public string userName => m_UserName;
        public string id => m_ID;
        public void SetUserName(string name) => m_UserName = name;
        public void SetUserID(string id) => m_ID = id;
        public override string ToString() => $"{id} - {userName}";
    }

    /// <summary>
    /// Friends and the underage flag are stored but have no getters, unlike Unity's LocalUser,
    /// which exposes friends and underage.
    /// </summary>
    public class LocalUser : UserProfile, ILocalUser
    {
        IUserProfile[] m_Friends = new IUserProfile[0];
        bool m_Authenticated, m_Underage;

        public bool authenticated => m_Authenticated;

        /// <summary>Asks the active social platform to sign this user in.</summary>
        public void Authenticate(Action<bool> callback) => Social.Active.Authenticate(this, callback);
        public void SetFriends(IUserProfile[] friends) => m_Friends = friends;
        public void SetAuthenticated(bool value) => m_Authenticated = value;
        public void SetUnderage(bool value) => m_Underage = value;
    }
}
