/*
 * Holds a user id, which can be changed later, and a local-user flag set in the constructor that
 * has no accessor.
 */
namespace UnityCustom.Saves
{
    public class UserData
    {

        private string m_userId;

        private bool m_isLocalUser;

        public UserData(string userId, bool IsLocalUser)
        {
            m_userId = userId;
            m_isLocalUser = IsLocalUser;
        }

        public string UserId
        {
            get { return m_userId; }
            set { m_userId = value; }
        }

    }
}
