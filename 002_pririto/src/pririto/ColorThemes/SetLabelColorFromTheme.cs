/*
 * Holds inspector settings choosing theme colors for a label's font and effect, each with an
 * enable flag and multiplier.
 */
using UnityEngine;

namespace pririto.ColorThemes
{
    public class SetLabelColorFromTheme : MonoBehaviour
    {
        public ColorTheme fontColor;
        public bool applyFontColor = true;
        public float fontColorMultiply = 1;
        public bool applyEffectColor = true;
        public ColorTheme effectColor = ColorTheme.BackgroundColor;
        public float effectColorMultiply = 1;
    }
}
