/*
 * One stat cell that shows either a plain number or a "value/total" ratio with a percentage. The
 * refresh methods store the values in m_mainValue and m_totalRatioValue, so the getters and
 * GetRatio reflect the last refresh, even for a hidden cell. The colour-change methods work on the
 * text already written, so they must follow a refresh. Ratio colouring wraps one side of the slash
 * in rich-text colour tags inside the existing text, and each further call adds tags around those
 * already there.
 */
using System.Text;
using UnityCustom;
using UnityEngine;
using UnityEngine.UI;

namespace LanvaNix.UI.InGame.InGameCanvas.GameStats
{
    /// <summary>
    /// Represents character stats on a single line.
    /// Can be simple stats or ratio stats eg. : Point 10/0 or Point 10
    /// </summary>
    public class CharacterLineStatUi : MonoBehaviour
    {
        #region Serialize Fields


        [SerializeField]
        [Header("UI")]
        private Text m_mainStatsValueText;
        /// <summary>
        /// Ratio refreshes and ChangePercentColor write to this text, so ratio cells need it
        /// assigned; simple cells may leave it null, which is what IsDisplayingRatio reports.
        /// </summary>
        [SerializeField]
        private Text m_percentText;
        /// <summary>
        /// When set, a ratio whose total is 0 is hidden instead of shown as "x/0".
        /// </summary>
        [SerializeField]
        private bool m_dontDisplayRatioZeroTotal;
        #endregion
        #region Non serialized fields
        private int m_mainValue;
        private int m_totalRatioValue;
        private bool m_isHidden;
        #endregion

        /// <summary>
        /// Show or hide entire score
        /// </summary>
        public void Hide(bool hide)
        {
            m_mainStatsValueText.enabled = !hide;
            if (m_percentText != null)
            {
                m_percentText.enabled = !hide;
            }
            m_isHidden = hide;
        }

        public void RefreshSimpleValue(int value, Color color)
        {
            // Refreshing a simple value always unhides the cell, as does ChangeSimpleValueColor.
            Hide(false);
            m_mainValue = value;
            m_mainStatsValueText.text = value.ToString();
            m_mainStatsValueText.color = color;
        }
        public void ChangeSimpleValueColor(Color color)
        {
            Hide(false);
            m_mainStatsValueText.color = color;
        }
        public void RefreshRatioValue(int value1, int value2, Color color)
        {
            m_mainValue = value1;
            m_totalRatioValue = value2;
            // The values are stored before this check, so a hidden cell still reports them through
            // the getters.
            if (!IsRatioDisplayed())
            {
                Hide(true);
                return;
            }

            Hide(false);
            StringBuilder stringBuilder = StringBuilderPool.GetStringBuilder();
            WriteRatioString(stringBuilder);
            m_mainStatsValueText.text = stringBuilder.ToString();
            m_mainStatsValueText.color = color;
            // The percentage is computed only for a non-zero total, which avoids dividing by zero;
            // for example 3 and 4 give "3/4" and "(75.0%)".
            if (value2 != 0)
            {
                // The builder is reused for the percentage after the ratio text has been copied
                // out of it.
                stringBuilder.Length = 0;
                stringBuilder.Append('(').Append((GetRatio() * 100f).ToString("F1")).Append("%)");
                m_percentText.text = stringBuilder.ToString();
            }
            else
            {
                m_percentText.text = "-";
            }
            StringBuilderPool.ReleaseStringBuilder(stringBuilder);
        }

      
        public void ChangeRatioPartColor(bool firstPart, Color color)
        {
            // A hidden ratio cell is left untouched, so no tags are added to text that is not
            // shown.
            if (!IsRatioDisplayed())
            {
                return;
            }
            //As we are writing with TextTags, coloration can affect whole text.
            if (!m_mainStatsValueText.supportRichText)
            {
                m_mainStatsValueText.supportRichText = true;
            }


            StringBuilder stringBuilder = StringBuilderPool.GetStringBuilder();
            // Starts from the current text, which may already hold tags from earlier calls.
            stringBuilder.Append(m_mainStatsValueText.text);
            AddTagColorToPart(firstPart, color, stringBuilder);
            m_mainStatsValueText.text = stringBuilder.ToString();

            StringBuilderPool.ReleaseStringBuilder(stringBuilder);
        }

        public void ChangePercentColor(Color color)
        {
            this.m_percentText.color = color;
        }
        private void WriteRatioString(StringBuilder stringBuilder)
        {
            stringBuilder.Append(m_mainValue).Append('/').Append(m_totalRatioValue);
        }

        /// <summary>
        /// The last slash not preceded by '<' is searched, so slashes from closing colour tags are
        /// skipped.
        /// </summary>
        private void AddTagColorToPart(bool firstPart, Color newColor, StringBuilder stringBuilder)
        {
            int slashCharacterPosition = -1;
            for (int i = stringBuilder.Length - 1; i > -1; i--)
            {
                if (stringBuilder[i] == '/' && (i == 0 || stringBuilder[i - 1] != '<'))
                {
                    slashCharacterPosition = i;
                    break;
                }
            }
            // Without a slash, for example a plain number, the text is left unchanged. Example:
            // "3/4" with firstPart and red gives "<color=#FF0000FF>3</color>/4", since
            // ToHtmlStringRGBA returns eight hex digits without the '#'.
            if (slashCharacterPosition > -1)
            {
                if (firstPart)
                {
                    // The closing tag goes in before the slash first, so the slash index is still
                    // valid; the opening tag pieces are then inserted at 0 in reverse order so
                    // they read in the right order.
                    stringBuilder.Insert(slashCharacterPosition, "</color>");
                    stringBuilder.Insert(0, '>');
                    stringBuilder.Insert(0, ColorUtility.ToHtmlStringRGBA(newColor));
                    stringBuilder.Insert(0, "<color=#");
                }
                else
                {
                    // The closing tag is appended at the end first, then the opening pieces are
                    // inserted right after the slash in reverse order; "3/4" becomes
                    // "3/<color=#...>4</color>".
                    stringBuilder.Insert(stringBuilder.Length, "</color>");
                    stringBuilder.Insert(slashCharacterPosition + 1, '>');
                    stringBuilder.Insert(slashCharacterPosition + 1, ColorUtility.ToHtmlStringRGBA(newColor));
                    stringBuilder.Insert(slashCharacterPosition + 1, "<color=#");
                }
            }
        }

        public bool IsRatioDisplayed()
        {
            // The ratio is shown unless the total is 0 and m_dontDisplayRatioZeroTotal is set.
            return (m_totalRatioValue != 0 || !m_dontDisplayRatioZeroTotal);
        }
        public float GetRatio()
        {
            // Float division of the stored values; with a total of 0 it yields infinity or NaN
            // rather than throwing, which is why RefreshRatioValue checks the total first.
            return (float)m_mainValue / m_totalRatioValue;
        }
        #region Getter
        public int MainValue
        {
            get { return m_mainValue; }
        }
        public int TotalRatioValue
        {
            get { return m_totalRatioValue; }
        }
        /// <summary>
        /// Only tells whether a percent text is assigned, not whether a ratio is currently shown.
        /// </summary>
        public bool IsDisplayingRatio
        {
            get
            {
                return m_percentText != null;
            }
        }
        public bool IsHidden
        {
            get
            {
                return m_isHidden;
            }
        }

        #endregion
    }

}
