/*
 * Declares an internal class with no fields, properties or methods.
 */
namespace LantaNo.Vendors.TDAmeritrade {
    class SSFeedRecords {
    }
}
