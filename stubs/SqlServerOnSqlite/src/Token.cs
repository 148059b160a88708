// Part of the SQL Server stand-in (see SqlServerOnSqliteFactory): one lexical token of T-SQL text.
namespace TortaVia.Stubs.SqlServerOnSqlite
{
    internal enum TokenKind { Space, Word, Quoted, String, Variable, Number, Symbol }

    internal sealed class Token
    {
        public Token(TokenKind kind, string text) { Kind = kind; Text = text; }

        public TokenKind Kind { get; }

        public string Text { get; set; }

        /// <summary>Word (case-insensitive) test.</summary>
        public bool Is(string word) => (Kind == TokenKind.Word) && string.Equals(Text, word, System.StringComparison.OrdinalIgnoreCase);

        public bool IsSymbol(string s) => Kind == TokenKind.Symbol && Text == s;

        /// <summary>Plain or [bracketed] name without brackets.</summary>
        public string Name => Kind == TokenKind.Quoted ? Text.Substring(1, Text.Length - 2) : Text;

        public override string ToString() => Text;
    }
}
