/*
 * Reports a tweet post result: success flag, error text, code.
 */
namespace Twitter
{
	public delegate void PostTweetCallback(bool success, string error, int error_code);
}
