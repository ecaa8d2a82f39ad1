/*
 * Holds one conversion command with its positional string arguments and carries it out against a
 * settings access object and a user message sink. execute dispatches on the command keyword.
 * Message commands pass text to the user messages. Store and math commands read and write named
 * float variables in GeneralStorage. Add and copy commands write target settings built from
 * literals or read from source settings. Cmdmap commands register index mappings that later logic
 * and analog manager copies look up, and skip commands tell the caller whether to skip the next
 * rule. GeneralStorage and the mappers are reached statically rather than through the rule, so
 * values one rule sets are available to rules executed after it, and most failures become a
 * warning rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Obtanix.SettingsConversion;
using System.Globalization;

namespace SettingsConverter
{
    public class Rule
    {
        /// <summary>
        /// The switch in execute matches this keyword exactly, trailing colon included; any other
        /// text falls to the default branch.
        /// </summary>
        public String Command;
        /// <summary>
        /// Each command reads a fixed number of arguments by index, so a list that is too short
        /// raises an index exception at the first missing position.
        /// </summary>
        public List<String> Args;

        /// <summary>
        /// Arguments are kept in the given order; no check is made here that their count fits the
        /// command.
        /// </summary>
        public Rule(String command_, List<String> args_)
        {
            this.Command = command_;
            this.Args = args_;
        }

        /// <summary>
        /// Executes a rule command
        /// </summary>
        /// <param name="settingsAccess">The settings access.</param>
        /// <param name="userMessages">The user messages.</param>
        /// <returns>true, if the next rule of the ruleset should be skipped</returns>
        public bool execute(ISettingsAccess2 settingsAccess, IUserMessages userMessages)
        {

            // Records the failure of whichever case ran, so that every command shares the single
            // warning and argument dump after the switch.
            Exception exception = null;
            // Only the two skip commands set this; a recorded exception leaves it false.
            bool skip = false;

            // Cases without their own try (store:, both cmdmap commands and both skip commands)
            // let exceptions escape execute, while the others record them for the report after the
            // switch.
            switch (this.Command)
            {
                case "error:":
                    try
                    {                        
                        // Args[0] is the whole message text; it is added before it is logged, so a
                        // throw from AddError leaves no log line.
                        userMessages.AddError(this.Args[0]);
                        LogWriter.log("Error: <" + this.Args[0] + ">");
                    }
                    catch (Exception e)
                    {
                        exception = e;
                    }
                    break;

                case "warning:":
                    try
                    {                        
                        userMessages.AddWarning(this.Args[0]);
                        LogWriter.log("Warning: <" + this.Args[0] + ">");
                    }
                    catch (Exception e)
                    {
                        exception = e;
                    }
                    break;

                case "info:":
                    try
                    {
                        // Unlike error and warning, the log line is written before the message is
                        // added.
                        LogWriter.log("info: <" + this.Args[0] + ">"); 
                        userMessages.AddInformation(this.Args[0]);
                    }
                    catch (Exception e)
                    {
                        exception = e;
                    }
                    break;

                


                
                case "notes:":
                    try
                    {


                        // The argument text is passed unchanged as the target's notes.
                        settingsAccess.SetTargetNotes(this.Args[0]);
                        
                    }
                    catch (Exception e)
                    {
                        exception = e;
                    }
                    break;
                
                
                case "store:":
                    {


                        // A missing argument or a value that is not a number is not caught here
                        // and reaches the caller of execute instead of becoming a warning.
                        String store_element = Args[0];
                        String store_value = Args[1];                       
                        
                        // Invariant culture makes the dot the decimal separator whatever the
                        // machine's culture, so a value such as 2.5 is read as two and a half.
                        Single store_fvalue = System.Convert.ToSingle(store_value, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                        LogWriter.logDEBUG("store: <" + store_element + ">,  value =<" + store_value + ">");
                        GeneralStorage.store(store_element, store_fvalue);
                    }
                    break;


                case "store*:":
                    try
                    {
                        String store_dest_element = Args[0];
                        String store_src_element = Args[1];
                        LogWriter.logDEBUG("store*: <" + store_dest_element + ">,  value =<" + store_src_element + ">");
                        // The source variable's current value is read and stored under the
                        // destination name; with the source holding 3, the destination is set to
                        // 3.
                        Single store_src_value = GeneralStorage.get(store_src_element);
                        LogWriter.logDEBUG("  value=" + store_src_value.ToString());
                        GeneralStorage.store(store_dest_element, store_src_value);

                    }
                    catch (Exception e)
                    {
                        exception = e;
                    }
                    break;

                case "store@:":
                    try
                    {
                        String dest_element_atstore = Args[0];
                        // The setting path joins two arguments with a dot, the same convention
                        // add: and copy: use for their paths.
                        String sourcepar_atStore = Args[1]+"."+Args[2];
                        LogWriter.logDEBUG("store@: <" + dest_element_atstore + ">,  source =<" + sourcepar_atStore + ">");
                        Object sourcevalue_atStore = settingsAccess.SourceBasicSetting(sourcepar_atStore).Value;
                        // Convert.ToSingle on an object uses the value's own conversion, so a
                        // string value is parsed with the current culture, unlike the invariant
                        // parsing in store: and math:.
                        Single sourcevalue_number = Convert.ToSingle(sourcevalue_atStore);
                        LogWriter.logDEBUG("  value=" + sourcevalue_number.ToString());
                        GeneralStorage.store(dest_element_atstore, sourcevalue_number);                        
                    }
                    catch (Exception e)
                    {
                        exception = e;
                    }
                    break;


                    
                case "math:":
                try
                    {
                            String mathvarname=Args[0];
                            String mathoperator = Args[1];
                            // The third argument is either a literal number or, with a leading
                            // asterisk, the name of a variable whose stored value is used instead.
                            var str_mathargument = Args[2];

                            LogWriter.logDEBUG("math: varname=<" + mathvarname + ">,  operator=<" + mathoperator+">, argument=<"+str_mathargument+">");

                            Single fieldvalue;
                            if (str_mathargument.StartsWith("*"))
                            {
                                String source = str_mathargument.Substring(1);
                                fieldvalue = GeneralStorage.get(source);                                
                            }
                            else
                            {
                                fieldvalue = System.Convert.ToSingle(str_mathargument, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            }

                            // The variable is read here and written back after the operator
                            // switch; for example x = 6 with divide and argument 4 stores 1.5.
                            Single mathvalue = GeneralStorage.get(mathvarname);
                            LogWriter.logDEBUG("  value =" + mathvalue.ToString() + " modify (" + mathoperator + ") with " + fieldvalue.ToString());
                            // Logic and comparison results are stored as 1 or 0, and an
                            // unrecognized operator leaves the value unchanged, so it is stored
                            // back as read.
                            switch (mathoperator)
                            {
                                case "add":
                                    mathvalue += fieldvalue;
                                    break;

                                case "subtract":
                                    mathvalue -= fieldvalue;
                                    break;

                                case "multiply":
                                    mathvalue *= fieldvalue;
                                    break;

                                case "divide":
                                    // Float division by zero would not throw, so this check
                                    // records an exception instead; the value stays unchanged, is
                                    // still stored below, and is reported after the switch.
                                    if (fieldvalue == 0)
                                    {
                                        exception= new Exception("Division by zero. math: varname=<" + mathvarname + ">,  operator=<" + mathoperator + ">, argument=<" + str_mathargument + ">");                                        
                                    }
                                    else
                                    {
                                        mathvalue /= fieldvalue; 
                                    }
                                    break;

                                case "logicOR":
                                    // Any nonzero value counts as true: 0 OR 2.5 gives 1, and 0 OR
                                    // 0 gives 0.
                                    mathvalue = (mathvalue != 0) || (fieldvalue != 0) ? 1 : 0;
                                    break;

                                case "logicAND":
                                    mathvalue = (mathvalue != 0) && (fieldvalue != 0)? 1 : 0;
                                    break;

                                case "equal":
                                    // Exact float equality; the 1 or 0 result replaces the
                                    // variable's previous value.
                                    mathvalue = (mathvalue == fieldvalue) ? 1 : 0;
                                    break;

                            }

                            LogWriter.logDEBUG("  result=" + mathvalue.ToString());    
                            GeneralStorage.store(mathvarname,mathvalue);
                        }
                    catch (Exception e)
                    {
                        exception = e;
                    }
                    break;


                case "add:":                    
                    try
                    {
                        
                        
                        // The target path joins the first two arguments; Args[2] is the value text
                        // and Args[3] is the type keyword that selects how that text is written.
                        String add_targetPath = Args[0]+"."+ Args[1];
                        String value = Args[2];
                        String valuetype = Args[3];
                       

                        LogWriter.logDEBUG("add: <" + add_targetPath + ">,  value =<" + value + ">, type=<" + valuetype + ">");
                        
                        
                        #region logic manager   
                            switch (valuetype)
                            {
                                case "T_LOGMAN":
                                    // For manager types the value text is given to the parser
                                    // class, and its parts are written as the named fields of one
                                    // structure setting.
                                    LogicManager lm = new LogicManager(value);

                                    // The keys are the field names the structure setting receives;
                                    // Dictionary.Add throws on a repeated key, so each name may
                                    // appear only once.
                                    Dictionary<String, IConvertible> logmanContent = new Dictionary<String, IConvertible>();                                    
                                    logmanContent.Add("DelayOn", lm.DelayOn());
                                    logmanContent.Add("DelayOff", lm.DelayOff());
                                    logmanContent.Add("UnaryOperator1", lm.UnaryOperator1());
                                    logmanContent.Add("BinaryOperator1", lm.BinaryOperator1());
                                    logmanContent.Add("UnaryOperator2", lm.UnaryOperator2());
                                    logmanContent.Add("BinaryOperator2", lm.BinaryOperator2());
                                    logmanContent.Add("UnaryOperator3", lm.UnaryOperator3());
                                    logmanContent.Add("InputSelector1", lm.InputSelector1());
                                    logmanContent.Add("InputSelector2", lm.InputSelector2());
                                    logmanContent.Add("InputSelector3", lm.InputSelector3());

                                    settingsAccess.AddTargetStructureSetting(add_targetPath, logmanContent);                            
                                    break;

                                case "T_ANALOGMAN":
                                    AnalogManager am = new AnalogManager(value);

                                    Dictionary<String, IConvertible> analogmanContent = new Dictionary<String, IConvertible>();
                                    // The analog manager's factor is written under the field name
                                    // Constant1.
                                    analogmanContent.Add("Analog1", am.Analog_index1());
                                    analogmanContent.Add("Analog2", am.Analog_index2());
                                    analogmanContent.Add("Logic1", am.Logic_index1());
                                    analogmanContent.Add("Logic2", am.Logic_index2());
                                    analogmanContent.Add("Constant1", am.Analog_factor());
                                    analogmanContent.Add("Operators", am.Operators());
                                    analogmanContent.Add("FunctionType", am.Function());

                                    settingsAccess.AddTargetStructureSetting(add_targetPath, analogmanContent);
                                    break;

                                default:
                                    // Every comma becomes a dot, so "1,5" is written as "1.5";
                                    // commas that are not decimal separators are replaced as well.
                                    value = value.Replace(',','.');
                                    settingsAccess.AddTargetBasicSetting(add_targetPath, value);    
                                    break;
                            }
                        #endregion logic manager
                        
                        LogWriter.logDEBUG("  done");
                    }
                    catch (Exception e)
                    {
                        exception = e;
                        LogWriter.logDEBUG("  exception <" +exception.Message +">");
                    }
                    break;
                    

                case "copy:":
                    try
                    {
                        // Source and target paths are each built from two arguments; Args[4] is
                        // the factor and Args[5] is the type keyword.
                        String copy_from = Args[0] + "." + Args[1];
                        String copy_to = Args[2] + "." + Args[3];
                        String factor = Args[4];
                        String type = Args[5];
                        LogWriter.logDEBUG("copy: from <"+copy_from+"> to <"+copy_to+">");

                         // The default of 1 leaves values unchanged; only the T_INTEGER and
                         // T_ANALOG branches apply the factor.
                         Single custom_factor = 1;
                        if (factor.StartsWith("*"))
                        {
                            // A leading asterisk names a variable that holds the factor, so
                            // "*scale" uses the stored value of scale.
                            custom_factor= GeneralStorage.get(factor.Substring(1));
                        }
                        else
                        {
                            // A factor text that does not parse, such as an empty or non-numeric
                            // one, is dropped silently and the factor stays 1.
                            try
                            {
                                custom_factor = System.Convert.ToSingle(factor, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            }
                            catch { };
                        }

                        switch (type)
                        {
                            // Both enum types are written as Int32 without applying the factor.
                            case "T_ENUM_INTEGER":
                                Object source_int_val = settingsAccess.SourceBasicSetting(copy_from).Value;
                                Int32 source_int = System.Convert.ToInt32(source_int_val); //So Booleans like true, True, false, false are converted correctly.

                                LogWriter.logDEBUG("  int=<" + source_int+ ">");
                                settingsAccess.AddTargetBasicSetting(copy_to, source_int);  
                                break;

                            case "T_ENUM_BOOLEAN":
                                Object source_val = settingsAccess.SourceBasicSetting(copy_from).Value;
                                Int32 source_bool = System.Convert.ToInt32(source_val); //So Booleans like true, True, false, false are converted correctly.

                                LogWriter.logDEBUG("  int=<" + source_bool + ">");
                                settingsAccess.AddTargetBasicSetting(copy_to, source_bool);
                                break;
                            
                            case "T_INTEGER":
                                   Object source_val_INTEGER = settingsAccess.SourceBasicSetting(copy_from).Value;
                                   LogWriter.logDEBUG("  object:" + source_val_INTEGER.ToString());


                                   Int64 source_INTEGER = 0;
                                   try
                                   {
                                       source_INTEGER = System.Convert.ToInt64(source_val_INTEGER); //So Booleans like true, True, false, false are converted correctly.
                                   }
                                   catch
                                   {
                                       // On a failed conversion a warning naming the target
                                       // element is added, and this break leaves the type switch,
                                       // so nothing is written for the element and the "done" log
                                       // still follows.
                                       String warning_text = "could not convert \"" + Args[3] + "\". Please check manually";
                                       userMessages.AddWarning(warning_text);
                                       LogWriter.log("Warning: <" + warning_text+ ">");
                                       break;
                                   }
                                   

                                // Values at or above 2^31 are read as unsigned 32-bit and
                                // reinterpreted as signed: 4294967295 becomes -1, and 2147483648
                                // becomes -2147483648.
                                if (source_INTEGER >= 2147483648)
                                {
                                    source_INTEGER -= 4294967296;
                                }
                                
                                // The product is a float and the cast truncates toward zero: 7
                                // with factor 0.5 gives 3.5 and is written as 3, and -7 gives -3.
                                int newval_int = (int)(source_INTEGER * custom_factor);
                                LogWriter.logDEBUG("  type =<" + type + "> fac=<" + custom_factor .ToString( System.Globalization.CultureInfo.InvariantCulture.NumberFormat)+">");
                                LogWriter.logDEBUG("  old=<" + source_INTEGER.ToString() + "> new=<" + newval_int+ ">");
                                settingsAccess.AddTargetBasicSetting(copy_to, newval_int);  
                                break;

                            case "T_ANALOG":
                                   
                                Object source_val_ANALOG = settingsAccess.SourceBasicSetting(copy_from).Value;
                                Single val_ANALOG = Convert.ToSingle(source_val_ANALOG);
                             
                                // The value is scaled as a float and written as invariant-culture
                                // text, so 12.5 with factor 2 is written as "25".
                                Single newval = val_ANALOG * custom_factor;
                                LogWriter.logDEBUG("  type =<" + type + "> fac=<" + custom_factor.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat) + ">");
                                LogWriter.logDEBUG("  old=<" + val_ANALOG.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat) + "> new=<" + newval.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat) + ">");
                                settingsAccess.AddTargetBasicSetting(copy_to, newval.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
                                break;
                            
                            

                            case "T_STRING":
                                   
                                Object source_val_STRING = settingsAccess.SourceBasicSetting(copy_from).Value;
                                String val_STRING = Convert.ToString(source_val_STRING);

                                // Texts longer than 39 characters are cut to 39 and reported as
                                // shortened.
                                if (val_STRING.Length > 39)
                                {
                                    val_STRING = val_STRING.Substring(0, 39);
                                    string warning_text = "text for element " + Args[3] + " was shortened";
                                    userMessages.AddWarning(warning_text);
                                    LogWriter.log("Warning: <" + warning_text + ">");
                                }
                                
                                LogWriter.logDEBUG("  old val_string=<" +val_STRING + ">");
                                LogWriter.logDEBUG("  string=<" + val_STRING + ">");

                                settingsAccess.AddTargetBasicSetting(copy_to, val_STRING);                          
                                break;

                            case "T_LOGMAN":
                                LogWriter.logDEBUG("  copy Logman");
                                #region logic manager
                                // The existing target structure is changed field by field rather
                                // than added. Only the three input selectors are remapped; the
                                // operators and delays are copied as they are.
                                IStructureSetting1 targetset1 = settingsAccess.TargetStructureSetting(copy_to);
                                
                                int old_index;
                                int new_index;

                                old_index = System.Convert.ToInt32(settingsAccess.SourceStructureSetting(copy_from).Field("InputSelector1").Value);
                                // The index translation comes from mappings that earlier
                                // "cmdmap_LM:" rules registered through LM_mapper.map.
                                new_index = LM_mapper.getMappedIndex(old_index);
                                targetset1.Field("InputSelector1").Value = new_index;

                                old_index = System.Convert.ToInt32(settingsAccess.SourceStructureSetting(copy_from).Field("InputSelector2").Value);
                                new_index = LM_mapper.getMappedIndex(old_index);
                                targetset1.Field("InputSelector2").Value = new_index;

                                old_index = System.Convert.ToInt32(settingsAccess.SourceStructureSetting(copy_from).Field("InputSelector3").Value);
                                new_index = LM_mapper.getMappedIndex(old_index);
                                targetset1.Field("InputSelector3").Value = new_index;

                                targetset1.Field("UnaryOperator1").Value = settingsAccess.SourceStructureSetting(copy_from).Field("UnaryOperator1").Value;
                                targetset1.Field("UnaryOperator2").Value = settingsAccess.SourceStructureSetting(copy_from).Field("UnaryOperator2").Value;
                                targetset1.Field("UnaryOperator3").Value = settingsAccess.SourceStructureSetting(copy_from).Field("UnaryOperator3").Value;
                                
                                targetset1.Field("BinaryOperator1").Value = settingsAccess.SourceStructureSetting(copy_from).Field("BinaryOperator1").Value;
                                targetset1.Field("BinaryOperator2").Value = settingsAccess.SourceStructureSetting(copy_from).Field("BinaryOperator2").Value;
                                
                                targetset1.Field("DelayOn").Value = settingsAccess.SourceStructureSetting(copy_from).Field("DelayOn").Value;
                                targetset1.Field("DelayOff").Value = settingsAccess.SourceStructureSetting(copy_from).Field("DelayOff").Value;
                                #endregion logic manager
                                break;

                            case "T_ANALOGMAN":
                                // This type is only logged; no target setting is written.
                                LogWriter.logDEBUG("copy Analogman");                                
                                break;

                            default:
                                // For any other type keyword the source value's ToString text is
                                // written unchanged and the factor is ignored.
                                Object source_val_OTHER = settingsAccess.SourceBasicSetting(copy_from).Value;
                                String val_OTHER = source_val_OTHER.ToString();

                                LogWriter.logDEBUG("  old val_string=<" + val_OTHER + ">");
                                LogWriter.logDEBUG("  unknown type=<" + type + ">");
                  
                                settingsAccess.AddTargetBasicSetting(copy_to, val_OTHER);  
                               
                                break;
                        }

                        LogWriter.logDEBUG("  done");
                    }
                    catch (Exception e)
                    {
                        exception = e;
                        LogWriter.logDEBUG("  exception <"+exception.Message+">");
                    }
                        break;

                case "copy_AM:":
                    try
                    {
                        String copyAM_from = Args[0] + "." + Args[1];
                        String copyAM_to = Args[2] + "." + Args[3];
                        LogWriter.logDEBUG("copy_AM: <" + copyAM_from + "> to <" + copyAM_to+">");
                        
                        Object value_copyAM= settingsAccess.SourceBasicSetting(copyAM_from).Value;
                        // The source value is an index, converted to Int32 and translated through
                        // the mappings that "cmdmap_AM:" rules registered.
                        int sourceIndex= System.Convert.ToInt32(value_copyAM);
                        int destIndex = AM_mapper.getMappedIndex(sourceIndex);
                        
                        LogWriter.logDEBUG("  value=<" + sourceIndex+ ">, mapped to <" + destIndex+ ">");
                            
                        Dictionary<String, IConvertible> amsetting = new Dictionary<String, IConvertible>();

                        // Only Analog1 carries the mapped index; all other fields are fixed
                        // literals, with Constant1 set to 1.
                        amsetting.Add("Analog1", destIndex);
                        amsetting.Add("Analog2", "1001");
                        amsetting.Add("Logic1", "201");
                        amsetting.Add("Logic2", "201");
                        amsetting.Add("Constant1", 1f);
                        amsetting.Add("Operators", "0");
                        amsetting.Add("FunctionType", "0");

                        settingsAccess.AddTargetStructureSetting(copyAM_to, amsetting);
                        LogWriter.logDEBUG("  done");

                    }
                    catch (Exception e)
                    {
                        exception = e;
                        LogWriter.logDEBUG("  exception <"+exception.Message+">");
                    }
                    break;
                        

                case "cmdmap_LM:":
                    // Both arguments go through Helpers.convertManagerCommands before the pair is
                    // registered for later lookups by the logic manager copy.
                    LM_mapper.map(Helpers.convertManagerCommands(Args[0]),Helpers.convertManagerCommands(Args[1]));
                    break;
                        
                case "cmdmap_AM:":                    
                    // Same as the logic manager mapping but for AM_mapper, which copy_AM: reads.
                    AM_mapper.map(Helpers.convertManagerCommands(Args[0]),Helpers.convertManagerCommands(Args[1]));                    
                    break;

                    
                // With "*var" the next rule is skipped when the stored variable is nonzero;
                // otherwise it is skipped when the source setting's text exactly equals the
                // third argument.
                case "skip_if:":
                   {
                       // The breaks in this case leave the outer switch directly, and skip carries
                       // the decision to the return.
                       if (Args[0].StartsWith("*"))
                       {
                           String source = Args[0].Substring(1);
                           Single val = GeneralStorage.get(source);
                           LogWriter.logDEBUG("skip_if: <"+Args[0]+"> with value "+val.ToString());
                           if (val != 0)
                           {
                               LogWriter.logDEBUG("  is not zero -->skip");
                               skip = true;
                               break;
                           }
                           LogWriter.logDEBUG("  is zero -->skip not");
                           break;
                        }

                       else
                        {
                            String source_path = Args[0] + "." + Args[1];
                            String expected_val = Args[2];
                            // An exception raised while reading the setting is not caught in this
                            // case and reaches the caller; skip_ifnot: behaves the same way.
                            Object actual_val_obj = settingsAccess.SourceBasicSetting(source_path).Value;
                            // The comparison is ordinal on the ToString text, so case matters:
                            // "True" does not equal "true".
                            String actual_val =actual_val_obj.ToString();


                            LogWriter.logDEBUG("skip_if: <" + source_path + "> for value <"+expected_val+">  actual value is <"+ actual_val + ">");

                            if (actual_val == expected_val)
                            {
                                LogWriter.logDEBUG("  same -->skip");
                                skip = true;
                                break;
                            }
                            LogWriter.logDEBUG("  not same -->skip not");
                            break;
                       }
                }

                // Inverse of "skip_if:": the next rule is skipped when the variable is zero, or
                // when the source text differs from the expected value.
                case "skip_ifnot:":
                   {
                       // The variable test is the same as in skip_if:, with the outcome reversed,
                       // so a zero value sets skip.
                       if (Args[0].StartsWith("*"))
                       {
                           String source = Args[0].Substring(1);
                           Single val = GeneralStorage.get(source);
                           
                           LogWriter.logDEBUG("skip_ifnot: <" + Args[0] + "> with value " + val.ToString());
                           if (val != 0)
                           {
                               LogWriter.logDEBUG("  not zero -->skip not");
                               break;
                           }
                           LogWriter.logDEBUG("  is zero -->skip");
                           skip = true;
                           break;
                       }

                       else
                       {
                           String source_path = Args[0] + "." + Args[1];
                           String expected_val = Args[2];
                           Object actual_val_obj = settingsAccess.SourceBasicSetting(source_path).Value;
                           String actual_val = actual_val_obj.ToString();


                           LogWriter.logDEBUG("skip_ifnot: <" + source_path + "> for value <" + expected_val + ">  actual value is <" + actual_val + ">");

                           if (actual_val != expected_val)
                           {
                               LogWriter.logDEBUG("  not same -->skip");
                               skip = true;
                               break;
                           }
                           LogWriter.logDEBUG("  same -->skip not");
                           break;
                       }

                    }
                // An unknown command also returns true, so the rule after it is skipped.
                default:
                    // Returning here passes over the shared report below, so no argument dump is
                    // logged for the unknown command.
                    userMessages.AddWarning("Error occurred <unreckognized conversion command>");
                    return true;


            }

            // Recorded failures are reported as warnings, not errors, and each argument gets its
            // own debug line to trace which rule failed.
            if (exception != null)
            {
                userMessages.AddWarning("Error occurred <" + exception.Message + ">");
                LogWriter.log("Warning: <" + exception.Message + ">");

                foreach (String arg in this.Args)
                {
                    LogWriter.logDEBUG("  " + arg);
                }             
            }

            // A command that failed still returns false here, so a failure never causes the next
            // rule to be skipped.
            return skip;
        }

        public string INFO()
        {
            // Only the command keyword is included, not its arguments.
            String ret = "Rule: <" + this.Command + ">";
            return ret;
        }
    }
}
