/*
 * App login answer: the token plus the user's name, country and default language.
 */
namespace APay.Responses.Mobile;

public class MobileLoginResponse
{
    public string token { get; set; }
    public string username { get; set; }
    public string first_name { get; set; }
    public string last_name { get; set; }
    public string country { get; set; }
    public string default_language { get; set; }
}
