[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/FeatureTreeSchema.xsd")]
public enum InstallationTypesInstallationTypeFeatureID
{
    
    Prism_ElastiCubeManager_Feature,
    
    PrismServerConsole_Feature,
    
    PrismBIStudio_Feature,
    
    IIsExpressFeature,
    
    [System.Xml.Serialization.XmlEnumAttribute("PrismBIStudio_Feature")]
    PrismBIStudio_Feature1,
    
    PrismServerlocalFeature,
    
    [System.Xml.Serialization.XmlEnumAttribute("Prism_ElastiCubeManager_Feature")]
    Prism_ElastiCubeManager_Feature1,
    
    [System.Xml.Serialization.XmlEnumAttribute("PrismServerConsole_Feature")]
    PrismServerConsole_Feature1,
    
    [System.Xml.Serialization.XmlEnumAttribute("PrismBIStudio_Feature")]
    PrismBIStudio_Feature2,
    
    PrismServerServiceFeature,
    
    IIsFeature,
    
    [System.Xml.Serialization.XmlEnumAttribute("PrismServerServiceFeature")]
    PrismServerServiceFeature1,
}
