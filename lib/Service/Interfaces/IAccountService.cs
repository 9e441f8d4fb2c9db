/*
 * Declares the account operations that callers code against. Lookups are keyed by user name,
 * mobile number or WeChat open id. Sign-in entry points return SignResponseFromService, while
 * registration returns an int. It also covers reading, adding and updating mobile validate code
 * view models. The interface holds no state, since every call passes its own keys, so any ordering
 * between calls is left to implementations and callers.
 */
using Com.ZenmeTro.Service.Messages;

namespace Com.ZenmeTro.Service.Interfaces
{
    public interface IAccountService
    {
        bool RepeaterUserName(string userName);
        string HavePhoneUser(string mobile);
        string GenerateCheckCode(int length);

        SignResponseFromService SignPhone(string mobile, string md5Password, string password);

        SignResponseFromService SignPhoneEN(string mobile, string userName);

        string GetUserNameByPhone(string mobile);

        string BindWeiXinUser(string openId, string userName);

        string BindWeiXinUserEn(string openId, string userName);

        int CheckLoginData(string userName);

        SignResponseFromService Sign(SignRequestToService request, string ip);

        SignResponseFromService SignEn(SignRequestToService request, string ip);

        int SaveLoginRecord(string userName, int status, string ip, string channel);

        int Register(string userName, string md5Password, string password, string mobile, string email);

        bool GetSubscribeMsg(string openId, int msgType);

        bool GetIsApplyFreeMember(string userName);

        int ApplyFreeMember(string userName, int type);

        int SubscribeMsg(string openId, int msgType, int subscribe);

        string RequestAuthorizationLargeStockSet(int id, string code, string ip);
        Com.ZenmeTro.Service.ViewModels.WeiXinRQCodeSceneViewModel GetWeiXinRQCodeSceneViewModel(string sceneId);
        /// <summary>
        /// message is passed by ref, so an implementation can replace the caller's string alongside
        /// the bool result; the caller must pass an initialised variable.
        /// </summary>
        bool DealWeiXinSceneRQCode(string sceneId, string openId, ref string message);

        /// <summary>
        /// Overload of Register that adds a companyName argument; both overloads return an int, not
        /// a response object.
        /// </summary>
        int Register(string userName, string md5Password, string password, string mobile, string email, string companyName);

        Com.ZenmeTro.Service.ViewModels.MobileValidateCodeViewModel GetMobileValidateCodeViewModel(string mobile);

        /// <summary>
        /// Takes the same MobileValidateCodeViewModel type that GetMobileValidateCodeViewModel
        /// returns, so a model read by mobile can be changed and handed back here.
        /// </summary>
        void UpdateMobileValidateCode(Com.ZenmeTro.Service.ViewModels.MobileValidateCodeViewModel model);

        void AddMobileValidateCode(Com.ZenmeTro.Service.ViewModels.MobileValidateCodeViewModel model);
    }
}
