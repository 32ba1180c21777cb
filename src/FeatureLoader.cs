/*
 * Builds the feature list by merging the feature XML the server sent, read from
 * TcpFileRequester_Instance.ServerSupportedClientFeaturesMemoryStream, with a client list written
 * as XML in loadClientFeatureString. Server entries come first and are marked serverSupported; a
 * client entry whose tag is already in the list only sets clientSupported there, and the others
 * are appended. Each entry is then compared with the running builds in BuildRequirement_Instance
 * to set further support flags. printFeatures logs the result and needs LoadFeatures to have run,
 * because features is null until then.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using EvdaVan.MobileSnapSHOT;
using System.IO;
using System.Collections.Generic;

public class FeatureLoader : MonoBehaviour {

	/// <summary>
	/// Rebuilt from scratch on each LoadFeatures call.
	/// </summary>
	List<Feature> features;

	/// <summary>
	/// Filled by loadClientFeatureString and emptied again at the end of LoadFeatures, so it only
	/// holds text while a load is running.
	/// </summary>
	string clientFeaturesString = string.Empty;

	void Awake () {

	}//endfunction



	void loadClientFeatureString(){
		// Every Feature element needs all four children, tag, sinceServerBuild, sinceClientBuild
		// and note, because LoadFeatures reads each with Element(...).Value and a missing child
		// throws NullReferenceException.
		clientFeaturesString = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>";
		
		clientFeaturesString += "<Features>";

		clientFeaturesString += "<Feature><tag>20141210</tag> <sinceServerBuild>1.4.1</sinceServerBuild> <sinceClientBuild>1.4.1</sinceClientBuild> <note>Hide/Show panels on client</note></Feature>";
		clientFeaturesString += "<Feature><tag>20150402</tag> <sinceServerBuild>1.4.1</sinceServerBuild> <sinceClientBuild>1.4.1</sinceClientBuild> <note>Additional info for photo position</note></Feature>";
		clientFeaturesString += "<Feature><tag>20150403</tag> <sinceServerBuild>1.4.1</sinceServerBuild> <sinceClientBuild>1.4.1</sinceClientBuild> <note>Small Plane Panel</note></Feature>";
		clientFeaturesString += "<Feature><tag>20150406</tag> <sinceServerBuild>1.4.1</sinceServerBuild> <sinceClientBuild>1.0.0</sinceClientBuild> <note>Panel data in overview while run select</note></Feature>";
		clientFeaturesString += "<Feature><tag>20150410</tag> <sinceServerBuild>1.0.0</sinceServerBuild> <sinceClientBuild>1.4.1</sinceClientBuild> <note>Individual client toggle for raster background and off track limit.</note></Feature>";
		clientFeaturesString += "<Feature><tag>20150412</tag> <sinceServerBuild>1.4.1</sinceServerBuild> <sinceClientBuild>1.4.1</sinceClientBuild> <note>ShowInTrackup flag for vector background</note></Feature>";
		clientFeaturesString += "<Feature><tag>20150413</tag> <sinceServerBuild>1.4.1</sinceServerBuild> <sinceClientBuild>1.0.0</sinceClientBuild> <note>Area limit vector background</note></Feature>";
		clientFeaturesString += "<Feature><tag>20150414</tag> <sinceServerBuild>1.4.0</sinceServerBuild> <sinceClientBuild>1.4.1</sinceClientBuild> <note>Offtrack limit height</note></Feature>";
		clientFeaturesString += "<Feature><tag>20150416</tag> <sinceServerBuild>1.4.0</sinceServerBuild> <sinceClientBuild>1.4.1</sinceClientBuild> <note>buildRequirmentString</note></Feature>";
        clientFeaturesString += "<Feature><tag>20150519</tag> <sinceServerBuild>1.4.1</sinceServerBuild> <sinceClientBuild>1.4.1</sinceClientBuild> <note>Individual runs' trackup background</note></Feature>";
        clientFeaturesString += "<Feature><tag>20150625</tag> <sinceServerBuild>1.4.1</sinceServerBuild> <sinceClientBuild>1.4.1</sinceClientBuild> <note>Output Subflight plan to file</note></Feature>";
		
		clientFeaturesString += "</Features>";

	}//endfunction

	public void LoadFeatures()
	{
		
		Feature feature;

		this.features = new List<Feature>();
		
		bool serverFeatureNotFound = false;
		bool clientFeatureFileNotFound = false;

		// A null stream and an empty one are both treated as the server naming no features; the
		// client list is still loaded either way.
		if (ConfigurationFilesLoader.TcpFileRequester_Instance.ServerSupportedClientFeaturesMemoryStream == null)
		{
			serverFeatureNotFound = true;
			Debug.Log("Server does not state features supported.");
		}

		string featureString = string.Empty;
		if (serverFeatureNotFound == false)
		{
			// Rewinds first so the text is read from the start even if the stream's position was
			// moved by an earlier read.
			ConfigurationFilesLoader.TcpFileRequester_Instance.ServerSupportedClientFeaturesMemoryStream.Seek(0, SeekOrigin.Begin);
			StreamReader streamReader = new StreamReader(ConfigurationFilesLoader.TcpFileRequester_Instance.ServerSupportedClientFeaturesMemoryStream);
			featureString = streamReader.ReadToEnd();
		}
		XElement con;
		System.Xml.XmlDocument doc = new System.Xml.XmlDocument();

		if (string.IsNullOrEmpty(featureString))
		{	
			Debug.Log ("Server does not state features supported.");


			serverFeatureNotFound = true;
		}//endif
		


		if (serverFeatureNotFound == false){
			
			// XElement.Parse throws on malformed XML and nothing here catches it, so a bad server
			// reply stops LoadFeatures before the client list is read.
			con = XElement.Parse(featureString);		
			
			IEnumerable<XElement> SFeature = from El in con.Descendants("Feature")
				select El;
			
			foreach (XElement featureElem in SFeature)
			{
				
				feature = new Feature();
				feature.tag = featureElem.Element ("tag").Value;
				feature.sinceServerBuild = BuildVersion.parseVersionString(featureElem.Element ("sinceServerBuild").Value);
				feature.sinceClientBuild = BuildVersion.parseVersionString(featureElem.Element ("sinceClientBuild").Value);
				feature.note = featureElem.Element ("note").Value;
				// Being listed by the server is enough for serverSupported, whatever the build
				// numbers are.
				feature.serverSupported = true;

				this.features.Add(feature);
				
			}//endfor
			
		}//endif
		
		
		//Generate client feature requirement.
		loadClientFeatureString();
		
		featureString = clientFeaturesString;
		
		if (featureString == null || featureString == string.Empty)
		{
			
			Debug.Log ("Client does not state features supported.");
			clientFeatureFileNotFound = true;
		}
		
		if (clientFeatureFileNotFound == false)
		{
			
			con = XElement.Parse(featureString);
			
			IEnumerable<XElement> CFeature = from El in con.Descendants("Feature")
				select El;
			
			// One Feature object is reused across iterations and replaced only after it has been
			// added to the list, so on a match it is simply overwritten by the next element.
			feature = new Feature();
			
			foreach (XElement featureElem in CFeature)
			{
				feature.tag = featureElem.Element ("tag").Value;
				feature.sinceServerBuild = BuildVersion.parseVersionString(featureElem.Element ("sinceServerBuild").Value);
				feature.sinceClientBuild = BuildVersion.parseVersionString(featureElem.Element ("sinceClientBuild").Value);
				feature.note = featureElem.Element ("note").Value;
				feature.clientSupported = true;


				
				Feature serverFeature;
				if (serverFeatureNotFound == false){
					
					// Finds the first entry with the same tag, whether it came from the server or
					// from an earlier client element, so a client tag written twice sets
					// clientSupported on the first entry instead of being added twice.
					serverFeature = this.features.Find(x => x.tag == feature.tag);
					
				} else {
					
					serverFeature = null;
				}
				
				// With tag 20150402 on both sides, the server's entry gets clientSupported and the
				// client's sinceClientBuild and note are not kept.
				if (serverFeature != null){
					

					//Add client features for ones already in server
					serverFeature.clientSupported = true;
					
					feature.tag = string.Empty;
					feature.sinceClientBuild = null;
					feature.note = string.Empty;
					
					

				} else {
					
					//Add new client features to list.
					this.features.Add(feature);
					
					feature = new Feature();
					
				}//endif
				
			}//endfor
			
		}//endif

		// With no BuildRequirement both stay -1, and the compare below then adds no support.
		int clientCombined = -1;
		int serverCombined = -1;
		// Without a BuildRequirement both values stay -1, and the compare below then adds no
		// support.
		if (ConfigurationFilesLoader.BuildRequirement_Instance != null){
			serverCombined = ConfigurationFilesLoader.BuildRequirement_Instance.serverBuildVersion.combined;
			clientCombined  = ConfigurationFilesLoader.BuildRequirement_Instance.clientBuildVersion.combined;
		}
		
		for (int i = 0; i < this.features.Count; i++)
		{
			
			int sinceServerCombined;
			int sinceClientCombined;
			
			// A null since-build counts as -1, which any known running build passes.
			if (this.features[i].sinceServerBuild != null){
				
				sinceServerCombined  = this.features[i].sinceServerBuild.combined;
				
			} else {
				
				sinceServerCombined = -1;
			}

			
			if (this.features[i].sinceClientBuild != null){
				
				sinceClientCombined  = this.features[i].sinceClientBuild.combined;
				
			} else {
				
				sinceClientCombined = -1;
			}
			
			
			// Less than or equal, so a feature whose since-build equals the running build is
			// marked; a missing since-build (-1) passes whenever a build is known.
			// This only ever sets flags, never clears them.
			if (clientCombined != -1 && sinceClientCombined <= clientCombined)
			{
				
				this.features[i].clientSupported = true;
				
			} 

			if (serverCombined != -1 && sinceServerCombined <= serverCombined)
			{
				
				this.features[i].serverSupported = true;
				
			} 
			
		}//endfinr
		
		// Emptied so the XML text is not held between loads; the next call rebuilds it.
		clientFeaturesString = string.Empty;
	}//endfunction

	public void printFeatures(){

		int count;

		// Throws NullReferenceException if LoadFeatures has not run, because features is still
		// null.
		count = this.features.Count;

		string tab = "   ";
		
		Debug.Log ("Feature List: ************* ");
		
		if (ConfigurationFilesLoader.BuildRequirement_Instance != null){
			
			Debug.Log ("Server Build: " + ConfigurationFilesLoader.BuildRequirement_Instance.serverBuildVersion.versionString);
			
			Debug.Log ("Client Build: " + ConfigurationFilesLoader.BuildRequirement_Instance.clientBuildVersion.versionString);
			
		} else {
			
			Debug.Log ("No BuildRequirement_Instance loaded");
			
		}//endif
		

		for(int i = 0; i < count; i++){

			Debug.Log (this.features[i].ToStringFormatted());

		}//endfor

		Debug.Log ("End of Feature List: ************* ");
	}//endfunction

	void Start () {
	
	}

	void Update () {
	
	}
}
