/*
 * Holds one friend's Facebook ID, name, best score and picture. The picture arrives when
 * OnPictureRequestComplete is used as a Graph API callback, and it is turned from a texture into a
 * sprite.
 */
using UnityEngine;
using Facebook.Unity;


namespace UnityCustom.Social.SocialNetworks.FacebookNetwork
{
    public class FacebookNetworkFriend
    {
        private  string m_facebookId;

        private string m_name;

        /// <summary>
        /// The score stays 0 until a score task sets it.
        /// </summary>
        private int m_bestScore = 0;
        private Sprite m_picture;

        public FacebookNetworkFriend(string facebookId,string name)
        {
            m_facebookId = facebookId;
            m_name = name;
        }

        public void OnPictureRequestComplete(IGraphResult result)
        {
            // The callback does not check result for null. On an error or a missing texture it
            // only logs, and any previous picture is kept.
            if (result.Error != null)
            {
                Debug.LogError(result.Error + ": for friend " + m_facebookId );
            }
            else if (result.Texture == null)
            {
                Debug.Log("LoadFriendImg: No Texture returned"  );
            }
            else
            {
                OnPictureUploaded(result.Texture);
            }
        }

        public void OnPictureUploaded(Texture2D picture)
        {
            // The sprite covers the whole texture with its pivot at the center; for example, a
            // 50×50 texture gives the rect (0,0,50,50) and the pivot (0.5,0.5).
            m_picture = Sprite.Create(picture, new Rect(0.0f, 0.0f, picture.width, picture.height), new Vector2(0.5f, 0.5f));
        }


        public int BestScore { get { return m_bestScore; } set { m_bestScore = value; } }
        public string Name { get { return m_name; } }
        public string FacebookId { get { return m_facebookId; } }
        public Sprite Picture { get { return m_picture; } }
    }
}
