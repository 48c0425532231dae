/*
 * Per-feature license gate. It answers whether a feature is allowed, visible or limited, reports
 * time and size limits, counts demo use, and is told when limits are exceeded or media is limited.
 * The showLicenseDlg and silent flags are passed through with each query.
 */
using System.Collections.Generic;

namespace ManagedInterfaces
{

	public interface IFeaturesValidator
	{
    	bool isFeatureAllowed(EnumTormeraFeatures feature, bool showLicenseDlg);

    	bool isFeatureVisible(EnumTormeraFeatures feature);
    	bool isFeatureLimited(EnumTormeraFeatures feature);

    	void incrementDemoCounter(EnumTormeraFeatures feature, int value, bool showLicenseDlg);

      	int getFeatureTimeLimit(EnumTormeraFeatures feature, bool silent);
    	void showFeatureTimeLimit(List<EnumTormeraFeatures> featuresList);

    	int getFeatureSizeLimit(EnumTormeraFeatures feature, bool silent);

    	void onLimitExceeded(EnumTormeraFeatures feature);
    	void onLimitedMedia(List<EnumTormeraFeatures> featuresList);
  	}
}
