/*
 * Shop panel that picks a part prefab for each shop item by purchase type and handles the back,
 * home and Facebook invite buttons.
 */
using UnityCustom.CustomUI;
using UnityCustom.CustomUI.ShopUI;
using UnityCustom.MetaGame;
using UnityCustom.MetaGame.Shopping;
using UnityCustom.Saves;
using UnityCustom.Sounds.UISounds;
using LanvaNix.MenuManagement;
using UnityEngine.UI;
using UnityEngine;

namespace LanvaNix.UI.Menu.MenuPanels {
    public class ShopPanel : BaseShopCanvas {
    #region UI
        /// <summary>
        /// In-app purchase items use prefab 0 and rewarded ad items prefab 1, so
        /// m_shopItemPartPrefabs needs at least two entries; any other purchase type gets null.
        /// </summary>
        protected override GameObject GetPartPrefab(ShopItem shopItem) {
            switch(shopItem.ItemPurchaseType) {
                case ShopItem.PurchaseType.IN_APP_PURCHASE: {
                        return m_shopItemPartPrefabs[0];
                    }
                case ShopItem.PurchaseType.REWARDED_AD: {
                        return m_shopItemPartPrefabs[1];
                    }
            }

            return null;
        }

        public void OnBackClicked() {
            if (Singleton<MenuSceneManager>.Instance.OnPanelBack()) {
                UISoundPlayer.PlayClickSoundOk();
            }
            else {
                UISoundPlayer.PlayClickSoundError();
            }
        }

        /// <summary>
        /// The ok sound plays whatever the invite call returns.
        /// </summary>
        public void OnInviteFacebookFriendsClicked()
        {
            Singleton<GlobalManager>.Instance.TryInviteFacebookFriends(true);
            UISoundPlayer.PlayClickSoundOk();
        }

        public void OnHomeClicked() {
            if (Singleton<MenuSceneManager>.Instance.TryDisplayHomePanel()) {
                UISoundPlayer.PlayClickSoundOk();
            }
            else {
                UISoundPlayer.PlayClickSoundError();
            }
        }

    #endregion
    }
}
