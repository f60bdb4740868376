/*
 * The base class for reward tables that turn a match result into money. Result codes are -1 for
 * defeat, 0 for draw and 1 for victory. MatchResultRewards holds one reward for each of these
 * outcomes.
 */
using UnityEngine;
using System;

namespace LanvaNix.GameManagement.GameModes.GameModesSettings.RewardsSettings
{
	public abstract class IGameModeRewardSettings : ScriptableObject
	{
		public abstract MoneyData GetMatchRewardsData(int matchResult, int matchType = 0);

		public abstract MoneyData GetLastVictoryReward();

		[Serializable]
		public class MatchResultRewards
		{
			[SerializeField] private MoneyData m_victoryRewards = default;
			[SerializeField] private MoneyData m_drawRewards = default;
			[SerializeField] private MoneyData m_defeatRewards = default;

			public MoneyData VictoryRewards => m_victoryRewards;
			public MoneyData DrawRewards => m_drawRewards;
			public MoneyData DefeatRewards => m_defeatRewards;
		}
	}
}
