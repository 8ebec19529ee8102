/*
 * Starts one timer per file handed over for faxing, and on each tick checks whether that file's
 * fax went through, retrying until it succeeds or its retry count passes
 * structConfig.FaxRetryTimes. RetryFax resets the shared static fields and builds a fresh
 * TimerState holding the file. It then starts a timer whose callback, CheckStatus, reads only that
 * state, so overlapping timers each keep their own file. FaxIt decides success from the file's
 * FaxStatus field alone.
 */
using System;
using System.Threading;
using System.IO;
using System.Runtime.CompilerServices;

namespace Server1WindowsSevice
{
    /// <summary>
    /// Each RetryFax call makes its own timer state, which carries the file that its timer works on.
    /// </summary>
    public class RetryFaxing
    {
        static TimerCallback timerDelegate;
        static Timer timer;
        static TimerState tState;

        static XMLData inputXml;
        static bool killTimer;

        static void MyInit()
        {
            killTimer = false;
            tState = new TimerState();
            timerDelegate = new TimerCallback(CheckStatus);
        }

        /// <summary>
        /// Synchronized on a static method locks on the RetryFaxing type, so two callers cannot
        /// interleave resetting the shared static fields with using them below.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void RetryFax(XMLData inXML, int due,int interval)
        {
            MyInit();
            inputXml = inXML;
            tState.xml = inXML;
            utilitiesFunctions.addtoLog(structConfig.DebugFile, "Start Faxing for File:" + inputXml.fileName);
            utilitiesFunctions.addtoLog(structConfig.DetailedLogFile, "StartFaxing:" + inXML.fileName);
            // due and interval are in milliseconds: the first check runs after due, then one runs
            // every interval until KillTimer is called with this state.
            timer = new Timer(timerDelegate, tState, due, interval);
            tState.tmr = timer;

        }

        static void CheckStatus(Object state)
        {
            // These locals shadow the static fields, so each tick works on its own timer's file
            // rather than on whichever file the latest RetryFax call stored.
            TimerState tState = (TimerState)state;
            XMLData inputXml = tState.xml;


            if (killTimer)
            {
                utilitiesFunctions.KillTimer(tState);
            }
            else
            {

                if (FaxIt(inputXml))
                {
                    utilitiesFunctions.addtoLog(structConfig.DetailedLogFile, DateTime.Now.ToString()+"(CheckStatus) Sucess Faxing:" + inputXml.fileName+"Timer ="+inputXml.FaxRetryCounter);
                    utilitiesFunctions.KillTimer(state);
                }
                else if (inputXml.FaxRetryCounter <= structConfig.FaxRetryTimes)
                {
                        utilitiesFunctions.addtoLog(DateTime.Now.ToString()+"(CheckStatus) Failed Faxing :" + inputXml.fileName + "Timer =" + inputXml.FaxRetryCounter); 
                        // If FaxRetryCounter starts at 0 and FaxRetryTimes is 2, failures seen at
                        // 0, 1 and 2 each raise it; the failure seen at 3 falls to the last branch
                        // and stops the timer.
                        tState.counter++; 
                        inputXml.FaxRetryCounter++;
                        tState.xml = inputXml;
                }
                else
                {
                        utilitiesFunctions.addtoLog(DateTime.Now.ToString()+"(CheckStatus) Failed Faxing :" + inputXml.fileName + "Faxing System End!");
                        utilitiesFunctions.KillTimer(state);
                        utilitiesFunctions.addtoLog(DateTime.Now.ToString() + "(CheckStatus) Failed Faxing :" + inputXml.fileName + " Faxing Timer Disposed");
                    }
                }
            
        }

        public static bool FaxIt(XMLData inXml)
        {
            
            utilitiesFunctions.addtoLog(DateTime.Now.ToString()+"(FaxIt)" + inXml.fileName);
            try
            {
                utilitiesFunctions.addtoLog(DateTime.Now.ToString() + "(FaxIt)" + inXml.fileName + "trying to send Fax!");
                // Only a FaxStatus of 1 counts as sent; any other value returns false and leaves
                // the retry decision to CheckStatus.
                if(inXml.FaxStatus==1)
                {
                    utilitiesFunctions.addtoLog(DateTime.Now.ToString() + "(FaxIt)" + inXml.fileName + "Sucess Sending Fax");
                    return true;
                }
                else
                {
                    utilitiesFunctions.addtoLog(DateTime.Now.ToString() + "(FaxIt)" + inXml.fileName + " Failed  Sending Fax");
                    return false;
                }
            }
            catch (Exception e)
            {
                utilitiesFunctions.addtoLog(DateTime.Now.ToString() + "(FaxIt)" + inXml.fileName + "Error : " + e.Message); 
                return false;
            }
        }
    }
}
