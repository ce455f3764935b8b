/*
 * Supplies the iOS Facebook implementation, adding that component when absent.
 */
namespace Facebook {
  public class IOSFacebookLoader : FB.CompiledFacebookLoader {
    protected override IFacebook fb {
      get {
        return FBComponentFactory.GetComponent<IOSFacebook>(
          IfNotExist.AddNew);
      }
    }
  }
}
