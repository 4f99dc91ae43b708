// Stand-in for Microsoft SQL Server's T-SQL engine: parses a batch as SQL Server would (statements with or
// without ';', BEGIN ... END blocks, IF <condition> <statement>) and runs each statement
// on SQLite. The condition of an IF is evaluated by asking SQLite for its value. Translated on the way:
// N'...' strings, '{guid}' literals (GUIDs are kept as lower-case text), NEWID(), dbo., INFORMATION_SCHEMA.TABLES,
// BACKUP DATABASE ... TO DISK = '...' (a copy of the database file), and datetime literals
// 'yyyy-dd-MM hh:mm:ss.fff', which a SQL Server whose login language is German (DATEFORMAT dmy) reads day first,
// and ISO 8601 'yyyy-MM-ddThh:mm:ss', which it reads as written; dates are kept as text 'yyyy-MM-dd hh:mm:ss'.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServer
{
	internal class TSql
	{
		private enum Kind { Word, Number, String, Name, Param, Punct }

		private class Token
		{
			public Kind Kind;
			public string Text;
			public Token(Kind kind, string text) { this.Kind = kind; this.Text = text; }
			public bool Is(string word) { return this.Kind == Kind.Word && string.Equals(this.Text, word, StringComparison.OrdinalIgnoreCase); }
		}

		/// <summary>
		/// DECLARE, SET, WHILE and RETURN are not statement words here, so a batch that uses them
		/// is not split as SQL Server splits it.
		/// </summary>
		private static readonly string[] StatementWords = { "SELECT", "INSERT", "UPDATE", "DELETE", "CREATE", "ALTER", "DROP", "IF", "BEGIN", "END", "BACKUP", "EXEC" };
		private static readonly Regex GuidLiteral = new Regex(@"^\{?([0-9a-fA-F]{8}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{12})\}?$");
		private static readonly Regex IsoDateLiteral = new Regex(@"^\d{4}-\d{2}-\d{2}T\d{2}:\d{2}:\d{2}$");
		private static readonly Regex DmyDateLiteral = new Regex(@"^(\d{4})-(\d{2})-(\d{2}) (\d{2}:\d{2}:\d{2})(\.\d{1,3})?$");

		private SqlConnection _Connection;
		private IDataParameterCollection _Parameters;
		private List<Token> _Tokens;
		private int _Pos;

		public TSql(SqlConnection connection, IDataParameterCollection parameters)
		{
			this._Connection = connection;
			this._Parameters = parameters;
		}

		/// <summary>Runs the batch; the reader (if wanted) is that of its last SELECT.</summary>
		public int Run(string batch, bool wantReader, out IDataReader reader)
		{
			this._Tokens = Tokenize(batch);
			this._Pos = 0;
			List<object> statements = new List<object>();
			while(this._Pos < this._Tokens.Count)
			{
				object statement = this.ParseStatement();
				if(statement != null) statements.Add(statement);
			}
			reader = null;
			int count = 0;
			// Only the last top-level statement may supply the reader, and only if it is a SELECT;
			// SqlClient's reader opens on the first result set and reaches later ones through
			// NextResult.
			for(int i = 0; i < statements.Count; i++)
				count += this.Execute(statements[i], wantReader && i == statements.Count - 1, ref reader);
			return count;
		}

		#region Parser
		private class Block { public List<object> Statements = new List<object>(); }
		private class IfStatement { public List<Token> Condition = new List<Token>(); public object Then; }

		private Token Peek { get { return this._Pos < this._Tokens.Count ? this._Tokens[this._Pos] : null; } }

		private static bool IsStatementWord(Token t)
		{
			if(t == null || t.Kind != Kind.Word) return false;
			foreach(string w in StatementWords) if(t.Is(w)) return true;
			return false;
		}

		private object ParseStatement()
		{
			while(this.Peek != null && this.Peek.Text == ";") this._Pos++;
			Token t = this.Peek;
			if(t == null) return null;
			if(t.Is("BEGIN"))
			{
				this._Pos++;
				Block block = new Block();
				while(this.Peek != null && !this.Peek.Is("END"))
				{
					object s = this.ParseStatement();
					if(s != null) block.Statements.Add(s);
				}
				if(this.Peek == null) throw new DataException("Falsche Syntax: BEGIN ohne END.");
				this._Pos++;
				return block;
			}
			// Only IF <condition> <statement> is parsed here; unlike T-SQL, an ELSE branch is not
			// understood and reaches SQLite as a statement of its own.
			if(t.Is("IF"))
			{
				this._Pos++;
				IfStatement ifs = new IfStatement();
				int depth = 0;
				while(this.Peek != null && !(depth == 0 && IsStatementWord(this.Peek)))
				{
					if(this.Peek.Text == "(") depth++;
					if(this.Peek.Text == ")") depth--;
					ifs.Condition.Add(this.Peek);
					this._Pos++;
				}
				if(ifs.Condition.Count == 0 || this.Peek == null) throw new DataException("Falsche Syntax nach IF.");
				ifs.Then = this.ParseStatement();
				return ifs;
			}
			if(t.Is("END"))
				throw new DataException("Falsche Syntax in der Nähe von '" + t.Text + "'.");
			List<Token> simple = new List<Token>();
			int level = 0;
			do
			{
				Token c = this.Peek;
				if(c.Text == "(") level++;
				if(c.Text == ")") level--;
				simple.Add(c);
				this._Pos++;
				c = this.Peek;
				if(c == null || c.Text == ";") break;
				if(level == 0 && IsStatementWord(c) && !(c.Is("SELECT") && t.Is("INSERT"))) break;
			}
			while(true);
			return simple;
		}
		#endregion

		#region Ausführung
		private int Execute(object statement, bool wantReader, ref IDataReader reader)
		{
			Block block = statement as Block;
			if(block != null)
			{
				int count = 0;
				for(int i = 0; i < block.Statements.Count; i++)
					count += this.Execute(block.Statements[i], wantReader && i == block.Statements.Count - 1, ref reader);
				return count;
			}
			IfStatement ifs = statement as IfStatement;
			if(ifs != null)
			{
				SqliteCommand cmd = this.Command("SELECT CASE WHEN " + this.Translate(ifs.Condition) + " THEN 1 ELSE 0 END", ifs.Condition);
				return Convert.ToInt64(cmd.ExecuteScalar()) != 0 ? this.Execute(ifs.Then, wantReader, ref reader) : 0;
			}
			List<Token> tokens = (List<Token>)statement;
			if(tokens[0].Is("BACKUP")) return this.Backup(tokens);
			SqliteCommand command = this.Command(this.Translate(tokens), tokens);
			if(wantReader && tokens[0].Is("SELECT"))
			{
				reader = command.ExecuteReader();
				return 0;
			}
			return command.ExecuteNonQuery();
		}

		/// <summary>BACKUP DATABASE name TO DISK = 'file': the file lands in the server's folder unless rooted.</summary>
		private int Backup(List<Token> tokens)
		{
			Token file = tokens.Find(delegate(Token t) { return t.Kind == Kind.String; });
			if(file == null) throw new DataException("Falsche Syntax in BACKUP DATABASE: TO DISK = '...' fehlt.");
			string path = Path.Combine(this._Connection.ServerFolder, file.Text);
			// An existing file is replaced here, whereas SQL Server's BACKUP by default (NOINIT)
			// appends a new backup set to it.
			if(File.Exists(path)) File.Delete(path);
			new SqliteCommand("VACUUM INTO '" + path.Replace("'", "''") + "'", this._Connection.Sqlite).ExecuteNonQuery();
			return 0;
		}

		private SqliteCommand Command(string text, List<Token> tokens)
		{
			SqliteCommand command = new SqliteCommand(text, this._Connection.Sqlite);
			List<string> added = new List<string>();
			foreach(Token t in tokens)
			{
				if(t.Kind != Kind.Param || added.Contains(t.Text.ToLowerInvariant())) continue;
				if(!this._Parameters.Contains(t.Text))
					throw new DataException("Die skalare Variable \"" + t.Text + "\" muss deklariert werden.");
				IDataParameter p = (IDataParameter)this._Parameters[t.Text];
				command.Parameters.Add(new SqliteParameter(t.Text, StoredValue(p.Value)));
				added.Add(t.Text.ToLowerInvariant());
			}
			return command;
		}

		/// <summary>Values as the tables keep them: GUIDs and dates as text, bools as 0/1.</summary>
		private static object StoredValue(object value)
		{
			if(value is Guid) return value.ToString();
			if(value is DateTime) return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture);
			if(value is bool) return (bool)value ? 1 : 0;
			return value ?? DBNull.Value;
		}

		private string Translate(List<Token> tokens)
		{
			StringBuilder sb = new StringBuilder();
			for(int i = 0; i < tokens.Count; i++)
			{
				Token t = tokens[i];
				if(t.Is("dbo") && i + 1 < tokens.Count && tokens[i + 1].Text == ".") { i++; continue; }
				if(t.Is("INFORMATION_SCHEMA") && i + 2 < tokens.Count && tokens[i + 2].Is("TABLES"))
				{
					sb.Append("(SELECT name AS TABLE_NAME FROM sqlite_master WHERE type = 'table') ");
					i += 2;
					continue;
				}
				if(t.Kind == Kind.String)
				{
					string s = t.Text;
					Match g = GuidLiteral.Match(s);
					if(g.Success) s = g.Groups[1].Value.ToLowerInvariant();
					Match d = DmyDateLiteral.Match(s);
					if(d.Success && int.Parse(d.Groups[3].Value) > 12)
						throw new DataException("Bei der Konvertierung eines varchar-Datentyps in einen datetime-Datentyp liegt der Wert '" + s + "' außerhalb des gültigen Bereichs.");
					// The fraction of a second is dropped here, whereas SQL Server's datetime
					// keeps milliseconds to about 3 ms.
					if(d.Success) s = d.Groups[1].Value + "-" + d.Groups[3].Value + "-" + d.Groups[2].Value + " " + d.Groups[4].Value;
					if(IsoDateLiteral.IsMatch(s)) s = s.Replace('T', ' ');
					sb.Append('\'').Append(s.Replace("'", "''")).Append("' ");
				}
				else
					sb.Append(t.Text).Append(' ');
			}
			return sb.ToString();
		}
		#endregion

		#region Tokenizer
		private static List<Token> Tokenize(string sql)
		{
			List<Token> tokens = new List<Token>();
			int i = 0;
			while(i < sql.Length)
			{
				char c = sql[i];
				if(char.IsWhiteSpace(c)) { i++; continue; }
				if(c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
				{
					while(i < sql.Length && sql[i] != '\n') i++;
					continue;
				}
				if(c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
				{
					int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
					i = end < 0 ? sql.Length : end + 2;
					continue;
				}
				if((c == 'N' || c == 'n') && i + 1 < sql.Length && sql[i + 1] == '\'') { i++; c = '\''; }
				int start = i;
				if(c == '\'')
				{
					StringBuilder s = new StringBuilder();
					i++;
					while(true)
					{
						if(i >= sql.Length) throw new DataException("Nicht geschlossene Anführungszeichen nach der Zeichenfolge '" + s + "'.");
						if(sql[i] == '\'')
						{
							if(i + 1 < sql.Length && sql[i + 1] == '\'') { s.Append('\''); i += 2; continue; }
							i++;
							break;
						}
						s.Append(sql[i++]);
					}
					tokens.Add(new Token(Kind.String, s.ToString()));
				}
				else if(c == '[')
				{
					int end = sql.IndexOf(']', i);
					if(end < 0) throw new DataException("Nicht geschlossene ']' in der Nähe von '" + sql.Substring(i) + "'.");
					i = end + 1;
					tokens.Add(new Token(Kind.Name, sql.Substring(start, i - start)));
				}
				else if(char.IsDigit(c))
				{
					while(i < sql.Length && (char.IsDigit(sql[i]) || sql[i] == '.')) i++;
					tokens.Add(new Token(Kind.Number, sql.Substring(start, i - start)));
				}
				else if(c == '@' || c == '_' || c == '#' || char.IsLetter(c))
				{
					i++;
					while(i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '#' || sql[i] == '$')) i++;
					tokens.Add(new Token(c == '@' ? Kind.Param : Kind.Word, sql.Substring(start, i - start)));
				}
				else
				{
					string two = i + 1 < sql.Length ? sql.Substring(i, 2) : "";
					int len = (two == "<>" || two == "!=" || two == ">=" || two == "<=" || two == "||") ? 2 : 1;
					tokens.Add(new Token(Kind.Punct, sql.Substring(i, len)));
					i += len;
				}
			}
			return tokens;
		}
		#endregion
	}
}
