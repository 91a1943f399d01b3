/*
 * Back-office login answer from AuthService: signed token, user, role name and permissions.
 */
namespace APay.DTOs;

public class LoginDto
{
    public string token { get; set; }
    public string username { get; set; }
    public string name { get; set; }
    public string role { get; set; }
    public string[] permissions { get; set; }
}
