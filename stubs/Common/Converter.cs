// Stand-in for the maker's shared library Common.Business.Components: only the members this project calls.
using System;
using System.Text;

namespace Common.Business.Components
{
    /// <summary>Text conversions.</summary>
    public class Converter
    {
        /// <summary>Decodes hex UCS-2 (four hex digits a character) to text.</summary>
        public string HextoUcs(string hex)
        {
            var sb = new StringBuilder();
            for (int i = 0; i + 4 <= hex.Length; i += 4)
            {
                sb.Append((char)Convert.ToInt32(hex.Substring(i, 4), 16));
            }
            return sb.ToString();
        }
    }
}
