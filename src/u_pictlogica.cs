/*
 * Plain Pictlogica progress holder for one Pid: record value, last play time, and clear and
 * perfect flags.
 */
using System;

/**
 * ユーザーPictlogica進捗管理クラス.
 */
public class u_pictlogica
{
	public u_pictlogica(){}
	public int Pid { get; set;}
	public int Record { get; set;}
	public DateTime LastPlay { get; set;}
	public bool IsPerfect { get; set;}
	public bool IsClear { get; set;}
}
