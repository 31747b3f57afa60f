/*
 * Result delegates for payment, terms and password calls. OnPaymentFailure reports its error code
 * as a string, unlike OnFailure's int. OnPurchaseCashResult carries the outcome as a bool instead
 * of separate success and failure delegates.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Seltaria.Callback {
    public delegate void OnPaymentFailure(string errorCode, string errorMsg, Dictionary<string, object> otherInfos);
    public delegate void OnPurchaseCashResult(bool hasSuccess, Dictionary<string, object> otherInfos);
    public delegate void OnCheckTermsSuccess(string termsOfServicce, string termsOfServiceLink, string privacyPolicy, string privacyPolicyLink);
    public delegate void OnForgotPasswordSuccess();
    public delegate void OnChangePasswordSuccess();
    public delegate void OnGetCashBalanceSuccess(int paid, int bonus, int free);
    public delegate void OnGetCashProductsSuccess(List<ProductInfo> productList);
}
