/*
 * Reports a request-token result: success flag, response, error text, code.
 */
namespace Twitter
{
	public delegate void RequestTokenCallback(bool success, RequestTokenResponse response, string error, int error_code);
}
