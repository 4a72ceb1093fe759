namespace VELDEDEX.Android;
public class Resource : _Microsoft.Android.Resource.Designer.ResourceConstant;
