// Stand-in for TextMesh Pro's TMP_Dropdown: a Selectable holding its options and the chosen index.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable
    {
        [System.Serializable]
        public class OptionData
        {
            public string text;

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        [System.Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        private GameObject list;

        /// <summary>Shows the chosen option's text.</summary>
        public TMP_Text captionText;

        public List<OptionData> options = new List<OptionData>();

        public DropdownEvent onValueChanged = new DropdownEvent();

        public int m_Value;

        /// <summary>The chosen index, clamped to the options; a change updates the caption and raises onValueChanged.</summary>
        public int value
        {
            get { return m_Value; }
            set
            {
                if (value == m_Value || options.Count == 0)
                {
                    return;
                }
                m_Value = Mathf.Clamp(value, 0, options.Count - 1);
                RefreshShownValue();
                onValueChanged.Invoke(m_Value);
            }
        }

        /// <summary>Puts the chosen option's text in captionText.</summary>
        public void RefreshShownValue()
        {
            if (captionText != null)
            {
                captionText.text = m_Value >= 0 && m_Value < options.Count ? options[m_Value].text : "";
            }
        }

        /// <summary>Opens the option list: a child "Dropdown List" with a ScrollRect.</summary>
        public void Show()
        {
            if (list != null || !IsActive() || !IsInteractable())
            {
                return;
            }
            list = new GameObject("Dropdown List");
            list.transform.SetParent(transform, false);
            list.AddComponent<ScrollRect>();
        }

        /// <summary>Closes the option list.</summary>
        public void Hide()
        {
            if (list != null)
            {
                Destroy(list);
                list = null;
            }
        }
    }
}
