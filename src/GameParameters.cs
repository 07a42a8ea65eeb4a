using System;

/// <summary>
/// ゲームの設定値(名前だけ使われる: using AppMap = GameParameters.AppMap;)
/// </summary>
public static class GameParameters
{
	public static class AppMap
	{
	}
}
