// Stand-in for Unity's UI (UnityEngine.UI) and its events (UnityEngine.Events): a plain
// replacement with only the members that the game's scripts and the host call. Own code.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke() => calls.ToList().ForEach(call => call());
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => calls.Add(call);

        public void Invoke(T0 arg0) => calls.ToList().ForEach(call => call(arg0));
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Image : MonoBehaviour
    {
        public float fillAmount = 1;
    }

    /// <summary>A control whose onValueChanged is called when its value is set to a new one, not to the one it holds.</summary>
    public abstract class ValueControl<T> : MonoBehaviour
    {
        T current;

        public UnityEvent<T> onValueChanged = new UnityEvent<T>();

        protected T Current
        {
            get => current;
            set
            {
                if (EqualityComparer<T>.Default.Equals(current, value)) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : ValueControl<float>
    {
        public float value { get => Current; set => Current = value; }
    }

    public class Toggle : ValueControl<bool>
    {
        public bool isOn { get => Current; set => Current = value; }
    }

    /// <summary>value is the index of the selected option; -1 is no selection.</summary>
    public class Dropdown : ValueControl<int>
    {
        public class OptionData
        {
            public string text;

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        public List<OptionData> options = new List<OptionData>();

        public int value
        {
            get => Current;
            set
            {
                Current = value;
                RefreshShownValue();
            }
        }

        /// <summary>The caption that the closed dropdown shows.</summary>
        public string shownText { get; private set; } = "";

        public void ClearOptions()
        {
            options.Clear();
            RefreshShownValue();
        }

        public void AddOptions(List<string> options)
        {
            this.options.AddRange(options.Select(o => new OptionData(o)));
            RefreshShownValue();
        }

        public void RefreshShownValue() => shownText = value >= 0 && value < options.Count ? options[value].text : "";
    }
}
