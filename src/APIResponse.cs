/*
 * The result of a request: error text, the request and returned values; it counts as success when
 * the error is null or empty.
 */
using System.Collections.Generic;

public class APIResponse
{
	public string Error;
	public APIRequest Request;
	public Dictionary<string, object> Dict = new Dictionary<string, object>();

	public bool IsResponseSuccess()
	{
		return string.IsNullOrEmpty(Error);
	}
}
