/*
 * Callback types shared across the code, plus a helper that reads a dictionary value as text and
 * gives an empty string when the dictionary, key or value is missing.
 */
using System.Collections;

public class SSTools
{
	public delegate void Callback();
	public delegate void CallbackArg(object arg);

	public static string GetDictString(string key, IDictionary dict)
	{
		if (dict != null && dict.Contains(key) && dict[key] != null)
		{
			return dict[key].ToString();
		}
		return string.Empty;
	}
}
