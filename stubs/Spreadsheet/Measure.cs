// Stand-in for the spreadsheet library's Measure type (a length with a unit), written from the parts' calls.
using System;
using System.Globalization;

namespace MindFusion.Spreadsheet
{
    public enum MeasureUnit { Point, Pixel }

    public struct Measure
    {
        public Measure(double value, MeasureUnit unit)
        {
            Value = value;
            Unit = unit;
        }

        public double Value { get; }
        public MeasureUnit Unit { get; }

        public static Measure Point(double value) => new Measure(value, MeasureUnit.Point);

        /// <summary>The length in screen pixels at 96 dpi.</summary>
        public double ToPixels() => Unit == MeasureUnit.Point ? Value * 96 / 72 : Value;

        /// <summary>Reads "120pt" or "160px".</summary>
        public static Measure Parse(string text)
        {
            string s = (text ?? "").Trim().ToLowerInvariant();
            MeasureUnit unit;
            if (s.EndsWith("pt")) unit = MeasureUnit.Point;
            else if (s.EndsWith("px")) unit = MeasureUnit.Pixel;
            else throw new FormatException("A measure needs a unit (pt or px): '" + text + "'.");
            return new Measure(double.Parse(s.Substring(0, s.Length - 2), CultureInfo.InvariantCulture), unit);
        }

        public static implicit operator Measure(string text) => Parse(text);

        public override string ToString() =>
            Value.ToString(CultureInfo.InvariantCulture) + (Unit == MeasureUnit.Point ? "pt" : "px");
    }
}
