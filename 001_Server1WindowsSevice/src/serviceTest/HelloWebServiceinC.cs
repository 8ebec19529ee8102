#pragma warning disable 1591

namespace Server1WindowsSevice.serviceTest {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="Hello Web Service in C#Soap", Namespace="http://abstractvb.com/")]
    public class HelloWebServiceinC : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public HelloWebServiceinC() {
            // Url can be reassigned on an instance to reach another host; each call reads it at
            // the time the call is made.
            this.Url = "http://192.168.101.10/Webservice1/Service1.asmx";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://abstractvb.com/SayHello", RequestNamespace="http://abstractvb.com/", ResponseNamespace="http://abstractvb.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string SayHello(string strMyName) {
            // Invoke looks up the SoapDocumentMethod attribute on the method with this name, so
            // the string must match the method name; the array supplies its parameters in
            // declaration order.
            object[] results = this.Invoke("SayHello", new object[] {
                        strMyName});
            // results[0] holds the return value; a failed call throws inside Invoke and never
            // reaches this line.
            return ((string)(results[0]));
        }

        /// <remarks/>
        public System.IAsyncResult BeginSayHello(string strMyName, System.AsyncCallback callback, object asyncState) {
            // Returns at once; callback, if given, runs when the response arrives, and asyncState
            // comes back through the returned IAsyncResult.
            return this.BeginInvoke("SayHello", new object[] {
                        strMyName}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndSayHello(System.IAsyncResult asyncResult) {
            // EndInvoke waits for the call started by BeginSayHello to finish and rethrows any
            // error it met, so it must receive that call's IAsyncResult.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://abstractvb.com/writeNewOrder", RequestNamespace="http://abstractvb.com/", ResponseNamespace="http://abstractvb.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string writeNewOrder(string strOrderType, int iSqlOrderId, string dIncomingDate, string dIncomingTime, string strOrder, string strCustomerInfo, string strCustomerType, int billNo) {
            // Values map to the signature's parameters by position, so reordering the parameters
            // without reordering this array would send each value under another element name.
            object[] results = this.Invoke("writeNewOrder", new object[] {
                        strOrderType,
                        iSqlOrderId,
                        dIncomingDate,
                        dIncomingTime,
                        strOrder,
                        strCustomerInfo,
                        strCustomerType,
                        billNo});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginwriteNewOrder(string strOrderType, int iSqlOrderId, string dIncomingDate, string dIncomingTime, string strOrder, string strCustomerInfo, string strCustomerType, int billNo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("writeNewOrder", new object[] {
                        strOrderType,
                        iSqlOrderId,
                        dIncomingDate,
                        dIncomingTime,
                        strOrder,
                        strCustomerInfo,
                        strCustomerType,
                        billNo}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndwriteNewOrder(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://abstractvb.com/SayGoodBye", RequestNamespace="http://abstractvb.com/", ResponseNamespace="http://abstractvb.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string SayGoodBye() {
            // An empty array, because the operation takes no parameters.
            object[] results = this.Invoke("SayGoodBye", new object[0]);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSayGoodBye(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SayGoodBye", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public string EndSayGoodBye(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://abstractvb.com/IsConnect", RequestNamespace="http://abstractvb.com/", ResponseNamespace="http://abstractvb.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsConnect() {
            object[] results = this.Invoke("IsConnect", new object[0]);
            // The result is unboxed to bool, unlike the operations that return strings.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginIsConnect(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IsConnect", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndIsConnect(System.IAsyncResult asyncResult) {
            // Same as EndSayHello, but for the IsConnect call, and it yields the server's bool
            // reply.
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
    }
}

#pragma warning restore 1591
