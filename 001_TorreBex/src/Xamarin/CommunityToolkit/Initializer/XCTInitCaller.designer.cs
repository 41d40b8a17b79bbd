#pragma warning disable 1591

namespace Xamarin.CommunityToolkit.Initializer {
    
    
    internal sealed class XCTInitCaller {
        
        public void CallInit() {
            global::Xamarin.CommunityToolkit.Helpers.XCT.Init();
        }
    }
}
#pragma warning restore 1591
