/*
 * Index built from a UserData. GetData and ToString both return only the user id string.
 */
namespace UnityCustom.Saves
{
    public class UserIdSaveObjectIndex : TSaveObjectIndex<UserData>
    {
        public UserIdSaveObjectIndex(object data) : base(data)
        {
        }

        public override object GetData()
        {
            return m_data.UserId;
        }
        public override string ToString()
        {
            return m_data.UserId;
        }
    }
}
