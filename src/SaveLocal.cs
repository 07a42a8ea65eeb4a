/*
 * Declares SaveLocal, whose only member is an empty public constructor.
 */
using UnityEngine;

using System.Security.Cryptography;

using Microsoft.Win32;

public class SaveLocal
{

	public SaveLocal ()
	{
	}
}
