/*
 * Collects colors keyed by sets of control states and builds an Android ColorStateList from them,
 * either directly or through an implicit conversion.
 */
using Android.Content.Res;
using Android.Graphics;
using System.Collections.Generic;
using System.Linq;

namespace Android.Framework.Core.UIKit
{
    public class UIColorState
    {
        public Dictionary<UIControlState[], Color> _StateList = new Dictionary<UIControlState[], Color>();

        public UIColorState() { }
        public UIColorState(Color color,params UIControlState[] states) {
            SetColor(color, states);
        }

        public UIColorState SetColor(Color color,params UIControlState[] states) {
            // Array keys compare by reference, so a second call with a new array of the same
            // states adds another entry instead of replacing the first.
            _StateList[states] = color;
            return this;
        }

        public ColorStateList ToColorStateList() {
            // Both arrays come from the same unchanged dictionary, so the i-th state set pairs
            // with the i-th color; each state goes in as its integer value.
            int[][] states = _StateList.Select(x => x.Key.Select(e => (int)e).ToArray()).ToArray();
            int[] colors = _StateList.Select(x => (int)x.Value).ToArray();
            return new ColorStateList(states, colors);
        }

        public static implicit operator ColorStateList(UIColorState state) => state.ToColorStateList();
    }
}
