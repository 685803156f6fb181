/*
 * A plain record of one Facebook user's profile fields; strings start empty and isInstalled starts
 * false until parsing fills them.
 */
namespace WELROFEN
{
  public class LCFacebookUserInfo
  {
    public bool   isInstalled = false;
    public string id          = string.Empty;
    public string name        = string.Empty;
    public string firstName   = string.Empty;
    public string lastName    = string.Empty;
    public string pictureURL  = string.Empty;
    public string linkURL     = string.Empty;
  }
}
