#pragma warning disable 1591

/// <summary>
/// System.Serializable does not change how the array below is built. The field initializer builds a
/// new copy of the whole table each time an instance is constructed.
/// </summary>
[System.Serializable]
public class all_61 : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Each row is an object array with two items. Index 0 is the key, which is the display name in
    /// lowercase: addCampaignID becomes addcampaignid. Index 1 is a nested object array whose first
    /// item is the display name and whose later items are target triples: a relative page path with
    /// a fragment after '#', the int 1, and a scope string. All 64 rows here start with 'a', name
    /// the same page with different fragments, carry one triple each and are ordered by key. For
    /// example, addviewportsize comes before analyticsdisabled because 'd' sorts before 'n'. Every
    /// item is typed object, so readers must cast. The field is public and writable, so other code
    /// can replace or change the table.
    /// </summary>
    public object[][] searchData=new object[][]
{
  new object[] { "addanonymizeip", new object[] { "addAnonymizeIP", new object[] { "../class_google_universal_analytics.html#a0b55045dd44f48841b1cd827af96b174", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addapplicationversion", new object[] { "addApplicationVersion", new object[] { "../class_google_universal_analytics.html#ada42202a1f963a3e85d19b560680715d", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addcampaigncontent", new object[] { "addCampaignContent", new object[] { "../class_google_universal_analytics.html#ac800bb66308049ae851d95ef401b91ee", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addcampaignid", new object[] { "addCampaignID", new object[] { "../class_google_universal_analytics.html#a15e270c3a573223b2fbb9eabf04b033f", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addcampaignkeyword", new object[] { "addCampaignKeyword", new object[] { "../class_google_universal_analytics.html#af0621ec22716ba4f20d02fbbbb89e9ae", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addcampaignmedium", new object[] { "addCampaignMedium", new object[] { "../class_google_universal_analytics.html#a29693167c4bcb83ee4b17b4b7691cda5", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addcampaignname", new object[] { "addCampaignName", new object[] { "../class_google_universal_analytics.html#a1ecb795fd7cab1d230c3d975e2ee7238", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addcampaignsource", new object[] { "addCampaignSource", new object[] { "../class_google_universal_analytics.html#ac5e6f95e797f61009586b6cf700e15c3", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addcontentdescription", new object[] { "addContentDescription", new object[] { "../class_google_universal_analytics.html#a2569dea49f20fe1e14db030c0c778fdf", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addcurrencycode", new object[] { "addCurrencyCode", new object[] { "../class_google_universal_analytics.html#a34b1efac1a7598c801919de8e5fe6f0a", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addcustomdimension", new object[] { "addCustomDimension", new object[] { "../class_google_universal_analytics.html#acfa7659253989256fdce72d33dd2660f", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addcustommetric", new object[] { "addCustomMetric", new object[] { "../class_google_universal_analytics.html#ae0978d42b0170d83aa8f5ae2ad8e0844", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "adddnstime", new object[] { "addDNSTime", new object[] { "../class_google_universal_analytics.html#a92860c95e3f4572ca93c54a2de1af40e", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "adddocumentencoding", new object[] { "addDocumentEncoding", new object[] { "../class_google_universal_analytics.html#a5c903fae3e2fbd9ced9ac030458a4306", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "adddocumenthostname", new object[] { "addDocumentHostName", new object[] { "../class_google_universal_analytics.html#a3e6ec4e1b38244a68af46ec4a58e67a5", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "adddocumentlocationurl", new object[] { "addDocumentLocationURL", new object[] { "../class_google_universal_analytics.html#a129f51e806a8620e8793ff4dec236611", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "adddocumentpath", new object[] { "addDocumentPath", new object[] { "../class_google_universal_analytics.html#aa825fc6d4cc6dd9bccea82d3619daaf1", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "adddocumentreferrer", new object[] { "addDocumentReferrer", new object[] { "../class_google_universal_analytics.html#a1c87e10db4d20673e542a5ffb0e181bb", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "adddocumenttitle", new object[] { "addDocumentTitle", new object[] { "../class_google_universal_analytics.html#a5c2f37c5be1b58bdbf7f9d972dd943f0", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addeventaction", new object[] { "addEventAction", new object[] { "../class_google_universal_analytics.html#a7e6aae6641663d13957b9f0f5dc61292", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addeventcategory", new object[] { "addEventCategory", new object[] { "../class_google_universal_analytics.html#a3d0ece53169179dc6f418619dee7ba5f", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addeventlabel", new object[] { "addEventLabel", new object[] { "../class_google_universal_analytics.html#af08916409ed6939dfc6b973313ad64e6", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addeventvalue", new object[] { "addEventValue", new object[] { "../class_google_universal_analytics.html#a7adeb949f1f6d7ddb9bf4eebbc63956e", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addexceptiondescription", new object[] { "addExceptionDescription", new object[] { "../class_google_universal_analytics.html#a0d8828bf8c5b1d8af31e81d27f8a4d61", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addexceptionisfatal", new object[] { "addExceptionIsFatal", new object[] { "../class_google_universal_analytics.html#aa00cd887859dc3b80bcd51df0e2e7aef", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addexperimentid", new object[] { "addExperimentID", new object[] { "../class_google_universal_analytics.html#a2f8512be40bf08dc94248c07a8fdc04f", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addexperimentvariant", new object[] { "addExperimentVariant", new object[] { "../class_google_universal_analytics.html#ae6c8cbd04d29ce818fdaf3b74c1104e1", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addflashversion", new object[] { "addFlashVersion", new object[] { "../class_google_universal_analytics.html#ad181d00becf896331e91b7b957ffb825", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addgoogleadwordsid", new object[] { "addGoogleAdWordsID", new object[] { "../class_google_universal_analytics.html#a3eaa2b559e965ba0bd5d9fedc617335d", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addgoogledisplayadsid", new object[] { "addGoogleDisplayAdsID", new object[] { "../class_google_universal_analytics.html#acb39459411e84017e30bcd1329fba3b7", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "additemcategory", new object[] { "addItemCategory", new object[] { "../class_google_universal_analytics.html#ab61ea6deaeb97b0dc742bbf18c835556", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "additemcode", new object[] { "addItemCode", new object[] { "../class_google_universal_analytics.html#a35860fd160dc81b0a07e6e55dbb56ac0", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "additemname", new object[] { "addItemName", new object[] { "../class_google_universal_analytics.html#a7040191a1ac90ac3b946d78036a20a4a", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "additemprice", new object[] { "addItemPrice", new object[] { "../class_google_universal_analytics.html#aa2569e0705d586c878ee5ab033c8d6e3", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "additemquantity", new object[] { "addItemQuantity", new object[] { "../class_google_universal_analytics.html#a8234d1b7846255eeed90c4dbe4410f34", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addjavaenabled", new object[] { "addJavaEnabled", new object[] { "../class_google_universal_analytics.html#a59a9d13e9e8df0853e15faaf1625ec1a", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addlinkid", new object[] { "addLinkID", new object[] { "../class_google_universal_analytics.html#a2e38076433ca0eafc0401801baf34392", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addnoninteractionhit", new object[] { "addNonInteractionHit", new object[] { "../class_google_universal_analytics.html#abc2c4ceeb7000fd2f1b94b42bc3c6222", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addpagedownloadtime", new object[] { "addPageDownloadTime", new object[] { "../class_google_universal_analytics.html#a5a702e938d63d81e6bd5726ac7dcfaa5", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addpageloadtime", new object[] { "addPageLoadTime", new object[] { "../class_google_universal_analytics.html#afdc66361b1689151f3cb41c32d354fe4", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addqueuetime", new object[] { "addQueueTime", new object[] { "../class_google_universal_analytics.html#a25becbe0b4c111caaa2139c097807dd1", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addredirectresponsetime", new object[] { "addRedirectResponseTime", new object[] { "../class_google_universal_analytics.html#aa8951ff8c7dd1a049485db52d1c97635", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addscreencolors", new object[] { "addScreenColors", new object[] { "../class_google_universal_analytics.html#aabfe2cb590be28a8f606ee7c85378a69", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addscreenresolution", new object[] { "addScreenResolution", new object[] { "../class_google_universal_analytics.html#afe3dd384496d567bfe56c6fdb57b3e07", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addserverresponsetime", new object[] { "addServerResponseTime", new object[] { "../class_google_universal_analytics.html#a3e1235002e766c6e7bc8e336c7d37b65", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addsessioncontrol", new object[] { "addSessionControl", new object[] { "../class_google_universal_analytics.html#a3a0a987db477ad2044a808d14e2c4803", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addsocialaction", new object[] { "addSocialAction", new object[] { "../class_google_universal_analytics.html#a5ce6f9913d17d775c68a665be6fd1219", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addsocialactiontarget", new object[] { "addSocialActionTarget", new object[] { "../class_google_universal_analytics.html#a54aa54fc108b8292074c51d7f3712262", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addsocialnetwork", new object[] { "addSocialNetwork", new object[] { "../class_google_universal_analytics.html#ab68db707795613d5cc8b8636a7038e0b", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addtcpconnecttime", new object[] { "addTCPConnectTime", new object[] { "../class_google_universal_analytics.html#a7b416fc8ec5c6afc0e5a0fe0bd79cbdd", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addtransactionaffiliation", new object[] { "addTransactionAffiliation", new object[] { "../class_google_universal_analytics.html#a412adf73b6a857968ce9bbf331da800d", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addtransactionid", new object[] { "addTransactionID", new object[] { "../class_google_universal_analytics.html#a7fbf477ac4b651943adb8aeb6926e56b", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addtransactionrevenue", new object[] { "addTransactionRevenue", new object[] { "../class_google_universal_analytics.html#a675630df53b9e146bdeca642c9634486", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addtransactionshipping", new object[] { "addTransactionShipping", new object[] { "../class_google_universal_analytics.html#a508ffe7ecab955adbd950758c37ad365", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addtransactiontax", new object[] { "addTransactionTax", new object[] { "../class_google_universal_analytics.html#ae341e4de050a50247625ddabf1a33752", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "adduserlanguage", new object[] { "addUserLanguage", new object[] { "../class_google_universal_analytics.html#a993b96bcc1165d058497377af1039002", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addusertimingcategory", new object[] { "addUserTimingCategory", new object[] { "../class_google_universal_analytics.html#a6ab4cedfd4bdf8452ea5306a6dce9f9b", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addusertiminglabel", new object[] { "addUserTimingLabel", new object[] { "../class_google_universal_analytics.html#a00203e203fbfbc2bd42f39d663e9e53e", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addusertimingtime", new object[] { "addUserTimingTime", new object[] { "../class_google_universal_analytics.html#a4de07d574befd013260f4140bb8376dc", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addusertimingvariablename", new object[] { "addUserTimingVariableName", new object[] { "../class_google_universal_analytics.html#a3fdc0a7eadfcdf7b9464c6691ce9dfce", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "addviewportsize", new object[] { "addViewportSize", new object[] { "../class_google_universal_analytics.html#a1298ecf4384b923c30c73f5915421f1c", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "analyticsdisabled", new object[] { "analyticsDisabled", new object[] { "../class_google_universal_analytics.html#a18433803946bc31d7f52676f84d3f1d6", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "appname", new object[] { "appName", new object[] { "../class_google_universal_analytics.html#a566df71ed7c5a51cf7947b64c3bbaa62", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "appversion", new object[] { "appVersion", new object[] { "../class_google_universal_analytics.html#a5d4a97ee9d51ab588f1d98a076cdf999", 1, "GoogleUniversalAnalytics" } } }
};
}

#pragma warning restore 1591
