/*
 * Carries an UpLine string only, with no access token field.
 */
namespace DrataVio.STEntities.Request
{
    public class UpLineRequest
    {
        public string UpLine { get; set; }
    }
}
