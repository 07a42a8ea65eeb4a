using System;

/// <summary>
/// データベース(名前だけ使われる: using Global = Database;)
/// </summary>
public static class Database
{
}
