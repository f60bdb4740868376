/*
 * Keeps a UI Text showing the localized string for an id and follows language changes while the
 * component is enabled. Start applies the current font and, the first time, the string for a
 * non-negative id; later events reapply both when auto refresh is on. An id of -1 marks raw text
 * that must not be overwritten. Subclasses change how text is written by overriding SetText.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityCustom.Localization
{
	public class LocalizedUIText : MonoBehaviour
	{
		#region Attributes & Properties

		[SerializeField]
		protected Text	m_text;
		[StringID]
		[SerializeField]
		protected int	m_stringID;
		/// <summary>
		/// Set once the first string is applied; while it is false, the refresh overloads call
		/// Start so the font is set first.
		/// </summary>
		protected bool	m_wasInit;

		[SerializeField]
		protected bool	m_keepFont;

		[SerializeField]
		protected bool m_autoRefreshText = true;

		public int StringID
		{
			get { return m_stringID; }
			set { m_stringID = value; }
		}

		public bool AutoRefreshText
		{
			get { return m_autoRefreshText; }
		}

		public Text Text
		{
			get { return m_text; }
		}

		#endregion

		#region Unity Methods

		void OnEnable()
		{
			// The subscription follows the enabled state, so a disabled component misses language
			// changes and keeps its old text until refreshed.
			LocalizationManager.OnLanguageChanged += OnLanguageChanged;
		}

		void OnDisable()
		{
			LocalizationManager.OnLanguageChanged -= OnLanguageChanged;
		}

		void OnDestroy()
		{
			m_text = null;
		}

		#endregion

		#region Language Update

		protected void Start()
		{
			TryChangeFont(LocalizationManager.Instance.GetCurrentFont());

			// A negative id leaves m_wasInit false, so the next refresh overload runs Start again.
			if(m_stringID > -1 && !m_wasInit)
			{
				if(m_autoRefreshText)
					RefreshText();

				m_wasInit = true;
			}
		}

		protected void OnLanguageChanged(LocalizedTextsContainer newStrings, Font newFont)
		{
			TryChangeFont(newFont);
			
			if(m_autoRefreshText)
			{
				// A negative id marks raw text from RefreshText(string), which stays as is; only
				// the font changes.
				if(m_stringID > -1)
				{
					string textToSet = newStrings.GetString(m_stringID);
					SetText(ref textToSet);
				}

				if(!m_wasInit)
					m_wasInit = true;
			}
		}

		#endregion

		#region Update Text

		// Call this if the text MUST be refreshed
		public void RefreshText()
		{
			string textToSet = LocalizationManager.Instance.GetString(m_stringID);
			SetText(ref textToSet);
		}

		public void RefreshText(int newStringID)
		{
			// Does nothing for an unchanged id after init, and ignores negative ids entirely.
			if(m_stringID != newStringID || !m_wasInit)
			{
				if(newStringID > -1)
				{
					m_stringID = newStringID;

					if (!m_wasInit)
					{
						Start();
					}
					
					RefreshText();
					Display();
				}
			}
		}

		/// <summary>
		/// With auto refresh on, the id becomes -1 so a later language change cannot overwrite this
		/// raw text. The forceDisplay flag is passed to Display.
		/// </summary>
		public void RefreshText(string text, bool forceDisplay = false)
		{
			if(m_autoRefreshText)
				//Force text update
				m_stringID = -1;

			if (!m_wasInit)
			{
				Start();
			}
			
			SetText(ref text);
			Display(forceDisplay);
		}

		public void ForceRefreshText(int newStringID)
		{
			// Same as RefreshText(int), but it rewrites the text even when the id is unchanged.
			if (newStringID > -1)
			{
				m_stringID = newStringID;

				if (!m_wasInit)
				{
					Start();
				}
					
				RefreshText();
				Display();
			}
		}

		protected virtual void SetText(ref string text)
		{
			m_text.text = text;
		}

		public void AddText(string text)
		{
			// Appended text bypasses SetText overrides and is lost at the next refresh.
			m_text.text += text;
		}
		
		public void ClearText()
		{
			m_text.text = string.Empty;
		}

		#endregion

		#region TextManagement

		public void Display(bool forceDisplay = false)
		{
			// With id -1, this acts only when forced, which is why RefreshText(string) passes its
			// flag through.
			if(m_stringID > -1 || forceDisplay)
			{
				m_text.enabled = true;

				if(!enabled)
					enabled = true;
			}
		}

		public void Hide()
		{
			// Hides only the Text; the component stays subscribed and keeps updating while hidden.
			m_text.enabled = false;
		}

		public void ChangeTextColor(Color newColor)
		{
			m_text.color = newColor;
		}

		#endregion

		public void TryChangeFont(Font newFont)
		{
			if(!m_keepFont)
				m_text.font = newFont;
		}
	}
}
