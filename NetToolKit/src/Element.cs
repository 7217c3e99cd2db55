/*
 * Serializable value describing one drawn shape: a numeric type, fill and stroke colors with use
 * flags, thickness and points.
 */
using System;
using System.Drawing;
using System.Collections;

namespace NetToolKit
{
    [Serializable]
    public struct Element
    {
        public Int32 type;
        public Color fillColor;
        public Color stroke;
        public Int32 strokeThickness;
        public bool IsFillColorUsed;
        public bool IsStrokeColorUsed;
        /// <summary>
        /// Copies of this struct share one list, since ArrayList is a reference type.
        /// </summary>
        public ArrayList points;
    }
}
