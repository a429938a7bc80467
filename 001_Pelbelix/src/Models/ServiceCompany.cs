/*
 * Plain data model holding a service company's id, image source and description text.
 */
namespace Pelbelix.Models
{
    public class ServiceCompany
    {
        public ServiceCompany()
        {
        }

        public int Id { get; set; }
        public string ImageSource { get; set; }
        public string Description { get; set; }

    }
}
