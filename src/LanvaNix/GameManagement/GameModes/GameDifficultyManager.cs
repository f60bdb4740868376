/*
 * Produces a difficulty modifier by scaling a base characteristics modifier with a curve of how
 * many games have been played.
 */
using UnityEngine;
using LanvaNix.Gameplay.Characters.Characteristics;

namespace LanvaNix.GameManagement.GameModes
{
	public class GameDifficultyManager : MonoBehaviour
	{
		[Header("Overall difficulty")]
		[SerializeField] private AnimationCurve m_characteristicsMultiplierCurve = default;
		[SerializeField] private CharacterCharacteristicsModifiersSettings m_baseCharacteristicsModifier = default;
		[SerializeField] private bool m_useDifficultyModifierAfterMaxMultiplier = false;
		[SerializeField] private int m_gamesForMaxMultiplier = 50;

		public CharacterCharacteristicsModifiersSettings GetDifficultyMultiplier(int gamesCnt)
		{
			// Past the games threshold, the method returns null unless the flag allows the curve
			// to keep applying.
			if (!m_useDifficultyModifierAfterMaxMultiplier && gamesCnt > m_gamesForMaxMultiplier) { return null; }
			// The curve input is the fraction of the threshold reached. For example, 25 games out
			// of 50 evaluates it at 0.5. When the flag is set and more than 50 games have been
			// played, the input goes above 1, so the curve's shape past its last key decides the
			// result.
			return m_baseCharacteristicsModifier * m_characteristicsMultiplierCurve.Evaluate((float)gamesCnt/m_gamesForMaxMultiplier);
		}
	}
}
