using System.Collections.Generic;

namespace WELROFEN
{
  public delegate void LCFacebookSuccessCallback(bool isSuccess);
  public delegate void LCFacebookReturnCallback(bool isSuccess, FBResult result);
  public delegate void LCFacebookReturnCallbackWithUserList(bool isSuccess, FBResult result, List<LCFacebookUserInfo> userList);
  public delegate void LCFacebookVoidCallback();
  public delegate void LCFacebookResultCallback(FBResult result);

  /// <summary>
  /// The picture sizes the Graph API names; Default leaves the type out of the URL.
  /// </summary>
  public enum LCFacebookPictureType
  {
    Default,
    Square,
    Small,
    Normal,
    Large
  }
}
