// Stand-in for the Unity engine (UnityEngine.UI): Selectable, Button, Toggle, ToggleGroup. Not the real engine.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        public bool IsActive() { return this != null && isActiveAndEnabled; }

        /// interactable, and every CanvasGroup above (up to one that ignores its parents) lets it interact.
        public bool IsInteractable()
        {
            if (!interactable) return false;
            for (var t = transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled)
                {
                    if (!g.interactable) return false;
                    if (g.ignoreParentGroups) break;
                }
            }
            return true;
        }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    /// Setting isOn raises onValueChanged when it changes; in an active ToggleGroup turning one on turns the others
    /// off, and the last one on stays on unless the group allows switching off (as Unity 4.6 does).
    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;

        public bool isOn { get { return m_IsOn; } set { Set(value, true); } }

        public ToggleGroup group { get { return m_Group; } set { SetToggleGroup(value, true); } }

        void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (m_Group != null && IsActive() && (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff)))
            {
                m_IsOn = true;
                m_Group.NotifyToggleOn(this);
            }
            if (sendCallback) onValueChanged.Invoke(m_IsOn);
        }

        void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
        {
            var old = m_Group;
            if (m_Group != null) m_Group.UnregisterToggle(this);
            if (setMemberValue) m_Group = newGroup;
            if (newGroup != null && IsActive()) newGroup.RegisterToggle(this);
            if (newGroup != null && newGroup != old && isOn && IsActive()) newGroup.NotifyToggleOn(this);
        }

        void OnEnable() { SetToggleGroup(m_Group, false); }
        void OnDisable() { SetToggleGroup(null, false); }
    }

    public class ToggleGroup : MonoBehaviour
    {
        public bool allowSwitchOff;
        List<Toggle> toggles;
        // Only live members that still name this group (a copied list may hold others).
        List<Toggle> Toggles { get { (toggles ?? (toggles = new List<Toggle>())).RemoveAll(t => t == null || t.group != this); return toggles; } }

        internal void RegisterToggle(Toggle t) { if (!Toggles.Contains(t)) Toggles.Add(t); }
        internal void UnregisterToggle(Toggle t) { Toggles.Remove(t); }

        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (var t in Toggles.ToList()) if (t != toggle && t != null) t.isOn = false;
        }

        public bool AnyTogglesOn() { return Toggles.Any(t => t != null && t.isOn); }

    }
}
