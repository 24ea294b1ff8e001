/*
 * Holds the token and secret of a Twitter request-token response.
 */
namespace Twitter
{
	public class RequestTokenResponse
	{
		public string Token { get; set; }
		public string TokenSecret { get; set; }
	}
}
