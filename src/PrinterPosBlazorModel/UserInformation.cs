/*
 * The signed-in user's profile: display, first and last names, email with its verification flag,
 * photo URL, uid, federated id and anonymous flag.
 */
namespace PrinterPosBlazor.Model;

public class UserInformation
{
    public string DisplayName { get; set; }
    public string Email { get; set; }
    public string FederatedId { get; set; }
    public string FirstName { get; set; }
    public bool IsAnonymous { get; set; }
    public bool IsEmailVerified { get; set; }
    public string LastName { get; set; }
    public string PhotoUrl { get; set; }
    public string Uid { get; set; }
}
