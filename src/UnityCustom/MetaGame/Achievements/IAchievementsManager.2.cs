using UnityEngine;

using UnityCustom.MetaGame.GameStatistics;
using UnityCustom.Utils;
using UnityCustom.Helper;
using UnityCustom.MetaGame.Achievements;
using UnityCustom.Saves;


namespace UnityCustom.MetaGame.Achievements
{
    /// <summary>
    /// Manager des achievements, classe abstraite ainsi on n'est pas oblige d'utiliser
    /// cette classe des la prod, on peut juste homogeiser les calls a l'achievements manager
    /// avec d'autres systemes
    /// 
    /// On peut meme changer de logique en cas de changement de cible sans avoir a toucher
    /// tout le code, toutes les variables ...
    /// 
    /// Fournit un lien avec les stats au niveau des updates
    /// </summary>
    public abstract class IAchievementsManager : Singleton<IAchievementsManager> 
    {
        /// <summary>
        /// On autorise la maj auto des achievements lors du lier car on ne peut pas etre sur qu'un achievement
        /// qu'on vient de debloquer sera bien a jour lors de la prochaine session de jeu
        /// 
        /// Il peut y avoir un laps entre le moment de l'autosave de ce qu'on ajoute au SaveObject et le moment
        /// ou l'on chech le resultat lors de la prochaine session de jeu
        /// </summary>
        [SerializeField]
        private bool m_autoSaveAchievements;


        /// <summary>
        /// Delegue permettant de savoir quand un achievement a ete debloque
        /// </summary>
        public delegate void OnAchievementValidatedDelegate(int achievementId, int validatedStep); 
        
        /// <summary>
        /// Registered on each linked stat's update event by Init, and called before the stat value
        /// is written, so currentValue is still the stored value and newValue is the raw argument
        /// passed to the stats manager, not the combined result.
        /// </summary>
        public abstract void OnLinkedStatsUpdated(float currentValue, float newValue, StatsItem statsItem);

        public abstract AchievementItem GetAchievementItem(int achievementId);
        public abstract AchievementItem GetAchievementItemByIdx(int achievementIdx);

        public abstract int GetAchievementsCnt();
        /// <summary>
        /// Pour afficher la progression ingame
        /// 
        /// Les achievements implementes ont un cout different par achievement, on
        /// peut avoir un pourcentage de progression par achievement mais il faut
        /// s'assurer qu'aucun achievement n'a le meme poids pour le pourcentage
        /// global sinon on se retrouve a comptabiliser plusieurs fois l'avancement
        /// d'un meme achievement, meme si un achievement se debloque, tout ceux qui
        /// sont au meme poids global se retrouveront ajoutes au pourcentage global
        /// </summary>
        public abstract int GetTotalAchievementsStepsCnt();
        public abstract int GetTotalValidatedStepsCnt();

        /// <summary>
        /// A null savesManager is passed through to the implementation, which decides which saves
        /// manager to read from.
        /// </summary>
        public abstract int GetLastValidatedStep(int achievementId, IGameSavesManager savesManager = null);

        public abstract void SaveAllAchievements();

        public abstract bool TryGetLinkedStatsValue(int achievementId, out float statsValue, out StatsItem statsItem, IGameSavesManager savesManager = null);

        /// <summary>
        /// Linking only happens when a statistics manager instance exists; without one, no
        /// achievement reacts to stat updates.
        /// </summary>
        public virtual void Init()
        {
            IStatisticsManager statisticsManager = Singleton<IStatisticsManager>.Instance;
            if(statisticsManager != null)
            {
                TryLinkAchievementToStats(statisticsManager);
            }
        }
        
        /// <summary>
        /// Liaison entre les stats et les achievements
        /// 
        /// Stats -> Les updates de stats doivent etre declenchees a partir du code de gameplay, on ne peut
        /// pas faire d'update automatique
        /// </summary>
        /// <param name="statisticsManager"></param>
        private void TryLinkAchievementToStats(IStatisticsManager statisticsManager)
        {
            // Each call adds the handler again, so calling Init twice subscribes twice and every
            // stat update reaches OnLinkedStatsUpdated twice.
            for(int i = GetAchievementsCnt() - 1; i > -1; --i)
            {
                AchievementItem curAchievementItem = GetAchievementItemByIdx(i);
                if(curAchievementItem.HasStatsLinked())
                {
                    // A linked id with no matching stat item is skipped silently, leaving that
                    // achievement unlinked.
                    StatsItem curStatsItem = statisticsManager.GetStatsItem(curAchievementItem.LinkedStatsId);
                    if(curStatsItem != null)
                    {
                        //on ajoute juste le callback au evenement de mise a jour de la stat
                        curStatsItem.OnTryUpdateDelegateEvent += OnLinkedStatsUpdated;
                    }
                }
            }
        }


        /// <summary>
        /// Evenement sur la validation d'un achievement
        /// </summary>
        public event IAchievementsManager.OnAchievementValidatedDelegate m_onAchievementValidated;

        /// <summary>
        /// Implementations call this to raise the event; with no subscribers nothing happens.
        /// </summary>
        protected void OnAchievementStepValidated(int achievementId, int validatedStep)
        {
            if(m_onAchievementValidated != null)
            {
                m_onAchievementValidated(achievementId, validatedStep);
            }
        }


        public bool AutoSaveAchievements
        {
            get { return m_autoSaveAchievements; }
        }

        /// <summary>
        /// The setter replaces the whole invocation list, so assigning here drops any handlers
        /// added earlier with +=.
        /// </summary>
        public OnAchievementValidatedDelegate OnAchievementValidatedEvent
        {
            get { return m_onAchievementValidated; }
            set { m_onAchievementValidated = value; }
        }
    }
}
