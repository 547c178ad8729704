using System.Text.RegularExpressions;

namespace OBVELIX.View.CustomParts
{
    /// <summary>
    /// Entry with a style ID (IDF_*) and an input filter: with TypeRegEx set, a change that makes
    /// the text stop matching the named pattern is undone.
    /// </summary>
    public class CPEntry : Entry
    {
        public const string TYPE_REGEX_ALPHABET_NUMERIC = "TYPE_REGEX_ALPHABET_NUMERIC";

        private static readonly Dictionary<string, string> regextbl = new Dictionary<string, string>
        {
            { TYPE_REGEX_ALPHABET_NUMERIC, "^[0-9a-zA-Z]*$" },
        };

        public static readonly BindableProperty StyleIDProperty =
            BindableProperty.Create(nameof(StyleID), typeof(string), typeof(CPEntry), null,
                propertyChanged: (b, o, n) => CPUtils.ApplyStyleID(b, (string)n));

        public string StyleID
        {
            get => (string)GetValue(StyleIDProperty);
            set => SetValue(StyleIDProperty, value);
        }

        public string TypeRegEx { get; set; }

        public CPEntry()
        {
            TextChanged += (s, e) =>
            {
                if (TypeRegEx != null && regextbl.TryGetValue(TypeRegEx, out var pattern)
                    && !Regex.IsMatch(e.NewTextValue ?? "", pattern))
                {
                    Text = e.OldTextValue;
                }
            };
        }
    }
}
