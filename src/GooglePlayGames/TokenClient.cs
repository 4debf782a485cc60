/*
 * Token client contract: Set and Add members choose what a token fetch requests, NeedsToRun is a
 * yes-or-no check, FetchTokens takes a callback with no arguments, and Get members return strings.
 */
namespace GooglePlayGames
{
    using System;

    internal interface TokenClient
    {
        string GetEmail();

        string GetAuthCode();

        string GetIdToken();

        void Signout();

        void SetRequestAuthCode(bool flag, bool forceRefresh);

        void SetRequestEmail(bool flag);

        void SetRequestIdToken(bool flag);

        void SetWebClientId(string webClientId);

        void SetAccountName(string accountName);

        void AddOauthScopes(string[] scopes);

        void SetHidePopups(bool flag);

        bool NeedsToRun();

        void FetchTokens(Action callback);
    }
}
