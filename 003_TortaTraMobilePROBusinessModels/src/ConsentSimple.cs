/*
 * Smaller consent record holding an id, a name and the IsRequred flag.
 */
namespace TortaTra.Mobile.PRO.Business.Models {

    public class ConsentSimple {
        public string Id { get; set; }
        public string Name { get; set; }
        public bool IsRequred { get; set; }
    }

}
