/*
 * Client proxy that calls the SOAP operations HelloWorld, reciveData and IsConnected over HTTP
 * through SoapHttpClientProtocol. The constructor takes the endpoint URL from application settings
 * and falls back to a fixed address when the key is absent. Each operation comes in two forms. One
 * is a blocking call through Invoke. The other is a Begin/End pair, where End must receive the
 * IAsyncResult that its Begin returned. Every call returns the first element of the response
 * array, cast to the operation's return type.
 */
namespace winServiceAndWindowsInterface.localhost {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="Service1Soap", Namespace="http://tempuri.org/")]
    public class Service1 : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public Service1() {
            // The settings key is the proxy's full class name, and a missing key yields null.
            string urlSetting = System.Configuration.ConfigurationSettings.AppSettings["winServiceAndWindowsInterface.localhost.Service1"];
            // Only a missing key falls back to the default, and any value that is present becomes
            // the Url.
            if ((urlSetting != null)) {
                // Appending an empty string gives back the same string reference; the
                // value does not change.
                this.Url = urlSetting + "";
            }
            else {
                // Default endpoint, used when the configuration has no entry for this proxy.
                this.Url = "http://10.0.0.3/Server1WebService/Service1.asmx";
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/HelloWorld", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string HelloWorld() {
            // Invoke sends the operation named here, matching the SoapDocumentMethod attribute,
            // and returns the response values as an object array. The empty array means the
            // operation takes no parameters.
            object[] results = this.Invoke("HelloWorld", new object[0]);
            // A SOAP fault surfaces as an exception from Invoke, so this cast only runs on a
            // successful response.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginHelloWorld(System.AsyncCallback callback, object asyncState) {
            // Returns at once, and the string result is collected later by passing the returned
            // IAsyncResult to EndHelloWorld.
            return this.BeginInvoke("HelloWorld", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public string EndHelloWorld(System.IAsyncResult asyncResult) {
            // EndInvoke waits for the call to finish if it has not yet completed.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/reciveData", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string reciveData(object input) {
            // input is wrapped in a one-element array whose position matches the operation's
            // single parameter.
            object[] results = this.Invoke("reciveData", new object[] {
                        input});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginreciveData(object input, System.AsyncCallback callback, object asyncState) {
            // Same request as reciveData, but the result must be fetched with EndreciveData.
            return this.BeginInvoke("reciveData", new object[] {
                        input}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndreciveData(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IsConnected", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsConnected() {
            object[] results = this.Invoke("IsConnected", new object[0]);
            // The first response value is unboxed to bool, so the response must carry a boolean
            // there.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginIsConnected(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IsConnected", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndIsConnected(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
    }
}
