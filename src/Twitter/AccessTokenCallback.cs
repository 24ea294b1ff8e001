/*
 * Reports an access-token result: success flag, response, error text, code.
 */
namespace Twitter
{
	public delegate void AccessTokenCallback(bool success, AccessTokenResponse response, string error, int error_code);
}
