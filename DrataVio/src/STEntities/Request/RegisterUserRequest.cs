/*
 * Sign-up details, all held as strings, including image, date of birth and country ID, sent
 * alongside the Access_Token inherited from BaseEntityRequest.
 */
namespace DrataVio.STEntities.Request
{
    public class RegisterUserRequest : BaseEntityRequest
    {
        public string Email { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Number { get; set; }
        public string Upline { get; set; }
        public string Image { get; set; }
        public string DateOfBirth { get; set; }
        public string HomeAddress { get; set; }
        public string CountryID { get; set; }
    }
}
