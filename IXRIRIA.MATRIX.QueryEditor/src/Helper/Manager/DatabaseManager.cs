using System;
using System.Linq;
using System.Text;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using IXRIRIA.MATRIX.QueryEditor.Helper.Parser;
using IXRIRIA.ZENRELIO.Core.Data;

namespace IXRIRIA.MATRIX.QueryEditor.Helper.Manager
{
	public static class DatabaseManager
	{
		public static string GetLogData(string url, string dbmsCode, string query, string others)
		{
			// The query is encoded, trimmed and placed between <DATA> tags. The other arguments go
			// in unchanged, with others on its own final line.
			return string.Format("URL : {0}\nDBMS Code : {1}\nQuery : <DATA>{2}</DATA>\n{3}", url, dbmsCode, MTXEncoder.Encrypt(enEncodeType.CompressBase64, query).Trim(), others);
		}

		public static string RemoveQueryComment(string query)
		{
			try
			{
				StringBuilder sqlbuilder = new StringBuilder(query.Length);
				query = query.Trim();
				char[] chars = query.ToCharArray();
				int i = 0;
				bool commentblockOn = false, singleQuoteOn = false, singleCommentOn = false;

				while (i < chars.Length)
				{
					char nextChar = i < chars.Length - 1 ? chars[i + 1] : ' ';
					char next2Char = i < chars.Length - 2 ? chars[i + 2] : ' ';
					switch (chars[i])
					{
						case '\'':
							if (!commentblockOn)
							{
								singleQuoteOn = !singleQuoteOn;
								sqlbuilder.Append(chars[i]);
							}
							break;
						case '-':
							if (!commentblockOn)
							{
								if (singleQuoteOn)
								{
									sqlbuilder.Append(chars[i]);
								}
								else
								{
									if (nextChar == '-')
									{
										commentblockOn = true;
										singleCommentOn = true;
										i++;
									}
									else sqlbuilder.Append(chars[i]);
								}
							}
							break;
						case '\n':
						case '\r':
							// Line breaks end a -- comment and are appended even inside comments,
							// so "SELECT 1 -- x\nFROM t" gives "SELECT 1 \nFROM t".
							if (commentblockOn && singleCommentOn)
							{
								commentblockOn = false;
							}
							sqlbuilder.Append(chars[i]);
							break;
						case '/':
							if (!commentblockOn)
							{
								if (singleQuoteOn)
								{
									sqlbuilder.Append(chars[i]);
								}
								else
								{
									if (nextChar == '*')
									{
										if (next2Char == '+')
										{
											sqlbuilder.Append(chars[i]);
										}
										else
										{
											commentblockOn = true;
											singleCommentOn = false;
											i++;
										}
									}
									else sqlbuilder.Append(chars[i]);
								}
							}
							break;
						case '*':
							if (!commentblockOn) sqlbuilder.Append(chars[i]);
							if (commentblockOn && !singleCommentOn)
							{
								if (nextChar == '/')
								{
									commentblockOn = false;
									i++;
								}
							}
							break;
						default:
							if (!commentblockOn) sqlbuilder.Append(chars[i]);
							break;
					}
					i++;
				}

				return sqlbuilder.ToString().Trim();
			}
			catch
			{
				// A null query throws at query.Length and so returns null; any other failure
				// returns the trimmed input.
				return query;
			}
		}




		public static DataSourceBase GetConnection(string SrvURL, string UserID)
		{
			DataSourceBase connection = null;
			try
			{
				connection = DataSourceFactory.getConnection(SrvURL);

				connection.UserCode = UserID;
				connection.IsDebugMode = true;
				connection.Open(SrvURL);
			}
			catch (System.Exception)
            {
                // Any exception yields null, including one caused by a null result from
                // DataSourceFactory.getConnection, so callers must check the result before use.
                connection = null;
            }
            return connection;
        }
 
    }
}
