/*
 * Defines hidden command-line verbs whose parsed options are serialised to JSON under their
 * JsonProperty names. Three of the verbs carry one required value. The credential and SSO verbs
 * also override Validate: it checks the raw argument and, for SSO, parses it into the read-only
 * fields that get serialised in place of the raw URL.
 */
using CommandLine;
using FluentResults;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace evvelor.Models
{
    [Verb("gopen", Hidden = true, HelpText = "Open a path in Cysavik Drive.")]
    public class GOpenOptions : GlobalOptions
    {
        [Option('p', Required = true, HelpText = "Path to open.")]
        [JsonProperty("path")]
        public string Path { get; set; }
    }

    [Verb("shortcut", Hidden = true, HelpText = "Open a shortcut path in Cysavik Drive.")]
    public class ShortcutOpenOptions : GlobalOptions
    {
        [Option('p', Required = true, HelpText = "Shortcut path to open.")]
        [JsonProperty("path")]
        public string Path { get; set; }
    }

    [Verb("linkopen", Hidden = true, HelpText = "Open an Cysavik link.")]
    public class LinkOpenOptions : GlobalOptions
    {
        [Option('v', Required = true, HelpText = "Link URL to open.")]
        [JsonProperty("link")]
        public string Link { get; set; }
    }

    [Verb("creds", Hidden = true, HelpText = "Internal: hand off Cysavik credentials by reference id.")]
    public class CredsOptions : GlobalOptions
    {
        [Option('r', Required = true, HelpText = "Credential reference or cysavik-credentials: handoff.")]
        [JsonProperty("referenceID")]
        public string ReferenceId { get; set; }

        /// <summary>
        /// Accepts either a bare reference or text containing the credentials marker, in which case
        /// the part after the first marker is checked. For example, "x:cysavik-credentials:abc"
        /// passes with "abc", while the marker alone with nothing after it fails. ReferenceId
        /// itself is left unchanged.
        /// </summary>
        public override Result Validate()
        {
            var marker = ReferenceId?.IndexOf("cysavik-credentials:", StringComparison.Ordinal) ?? -1;
            var value = marker < 0 ? ReferenceId : ReferenceId.Substring(marker + "cysavik-credentials:".Length);

            return string.IsNullOrWhiteSpace(value)
                ? Result.Fail("-r requires a credential reference.")
                : Result.Ok();
        }
    }

    [Verb("ssoauth", Hidden = true, HelpText = "Internal: deliver an SSO authentication result.")]
    public class SSOAuthOptions : GlobalOptions
    {
        [Option('v', Required = true, HelpText = "SSO response URL.")]
        [JsonIgnore]
        public string Response { get; set; }

        [JsonProperty("success")]
        public bool Success { get; private set; }

        [JsonProperty("authCode", NullValueHandling = NullValueHandling.Ignore)]
        public string AuthCode { get; private set; }

        [JsonProperty("username", NullValueHandling = NullValueHandling.Ignore)]
        public string Username { get; private set; }

        [JsonProperty("domain", NullValueHandling = NullValueHandling.Ignore)]
        public string Domain { get; private set; }

        [JsonProperty("errorMsg", NullValueHandling = NullValueHandling.Ignore)]
        public string ErrorMsg { get; private set; }

        public override Result Validate()
        {
            Success = false;
            // The derived fields are reset first, so a repeated call never keeps values from an
            // earlier response.
            AuthCode = Username = Domain = ErrorMsg = null;

            // "success?" is looked for first, then "error?". The query is everything after the
            // first match, and the offsets 8 and 6 are the lengths of those markers; for example,
            // "…/success?authentication_code=A1&username=u&domain=d" yields
            // "authentication_code=A1&username=u&domain=d".
            var index = Response?.IndexOf("success?", StringComparison.Ordinal) ?? -1;
            Success = index >= 0;
            if (!Success)
            {
                index = Response?.IndexOf("error?", StringComparison.Ordinal) ?? -1;
            }

            if (index < 0)
            {
                return Result.Fail("-v requires a valid SSO response.");
            }

            var query = Response.Substring(index + (Success ? 8 : 6));
            var parameters = new Dictionary<string, string>(StringComparer.Ordinal);
            // Each pair splits at its first "=", a bare name gets an empty value, and a repeated
            // name keeps its last value. For example, "a=1&b&a=2" gives a as "2" and b as "".
            // Values are not URL-decoded, and matching is limited to one second.
            foreach (Match match in Regex.Matches(query, @"([^=&]+)=([^&]*)|([^=&]+)", RegexOptions.None, TimeSpan.FromSeconds(1)))
            {
                if (match.Groups[1].Success)
                {
                    parameters[match.Groups[1].Value] = match.Groups[2].Value;
                }
                else
                {
                    parameters[match.Groups[3].Value] = "";
                }
            }

            if (Success)
            {
                // Success requires a non-blank authentication code. Username and domain must be
                // present but may be empty.
                if (!parameters.TryGetValue("authentication_code", out var authCode) ||
                    string.IsNullOrWhiteSpace(authCode) ||
                    !parameters.TryGetValue("username", out var username) ||
                    !parameters.TryGetValue("domain", out var domain))
                {
                    return Result.Fail("SSO response is missing required fields.");
                }

                AuthCode = authCode;
                Username = username;
                Domain = domain;
            }
            else if (!parameters.TryGetValue("error", out var error))
            {
                return Result.Fail("SSO response is missing the error field.");
            }
            else
            {
                // The error value is stored as it stands, even when it is empty.
                ErrorMsg = error;
            }

            return Result.Ok();
        }
    }
}
