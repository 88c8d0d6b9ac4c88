namespace SafetyDesigner.I18n {
    using System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class en {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal en() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SafetyDesigner.I18n.en", typeof(en).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string About {
            get {
                return ResourceManager.GetString("About", resourceCulture);
            }
        }
        
        internal static string Angle {
            get {
                return ResourceManager.GetString("Angle", resourceCulture);
            }
        }
        
        internal static string Area {
            get {
                return ResourceManager.GetString("Area", resourceCulture);
            }
        }
        
        internal static string Area_Setting {
            get {
                return ResourceManager.GetString("Area Setting", resourceCulture);
            }
        }
        
        internal static string Author_ {
            get {
                return ResourceManager.GetString("Author:", resourceCulture);
            }
        }
        
        internal static string Available_area_groups_ {
            get {
                return ResourceManager.GetString("Available area groups:", resourceCulture);
            }
        }
        
        internal static string Bank_Config {
            get {
                return ResourceManager.GetString("Bank Config", resourceCulture);
            }
        }
        
        internal static string Baud_Rate_ {
            get {
                return ResourceManager.GetString("Baud Rate:", resourceCulture);
            }
        }
        
        internal static string CAN_ID_ {
            get {
                return ResourceManager.GetString("CAN ID:", resourceCulture);
            }
        }
        
        internal static string Can_t_upload_SafeAreaBank_from_LiDar {
            get {
                return ResourceManager.GetString("Can't upload SafeAreaBank from LiDar", resourceCulture);
            }
        }
        
        internal static string ChangePassword {
            get {
                return ResourceManager.GetString("ChangePassword", resourceCulture);
            }
        }
        
        internal static string Check_Bin_file_failed {
            get {
                return ResourceManager.GetString("Check Bin file failed", resourceCulture);
            }
        }
        
        internal static string Clear {
            get {
                return ResourceManager.GetString("Clear", resourceCulture);
            }
        }
        
        internal static string Configuration {
            get {
                return ResourceManager.GetString("Configuration", resourceCulture);
            }
        }
        
        internal static string Configuration_Confirm {
            get {
                return ResourceManager.GetString("Configuration Confirm", resourceCulture);
            }
        }
        
        internal static string Configuration_Settings {
            get {
                return ResourceManager.GetString("Configuration Settings", resourceCulture);
            }
        }
        
        internal static string Confirm {
            get {
                return ResourceManager.GetString("Confirm", resourceCulture);
            }
        }
        
        internal static string Connector_ {
            get {
                return ResourceManager.GetString("Connector:", resourceCulture);
            }
        }
        
        internal static string Continue_ {
            get {
                return ResourceManager.GetString("Continue?", resourceCulture);
            }
        }
        
        internal static string Copy {
            get {
                return ResourceManager.GetString("Copy", resourceCulture);
            }
        }
        
        internal static string Create {
            get {
                return ResourceManager.GetString("Create", resourceCulture);
            }
        }
        
        internal static string Create_a_new_project_ {
            get {
                return ResourceManager.GetString("Create a new project.", resourceCulture);
            }
        }
        
        internal static string Create_a_security_system_configuration {
            get {
                return ResourceManager.GetString("Create a security system configuration", resourceCulture);
            }
        }
        
        internal static string Current_LiDar_is_NULL_ {
            get {
                return ResourceManager.GetString("Current LiDar is NULL.", resourceCulture);
            }
        }
        
        internal static string Date_ {
            get {
                return ResourceManager.GetString("Date:", resourceCulture);
            }
        }
        
        internal static string Delay {
            get {
                return ResourceManager.GetString("Delay", resourceCulture);
            }
        }
        
        internal static string Delay_automatic_reset__Delay_ {
            get {
                return ResourceManager.GetString("Delay automatic reset, Delay:", resourceCulture);
            }
        }
        
        internal static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        internal static string DetectionCapability {
            get {
                return ResourceManager.GetString("DetectionCapability", resourceCulture);
            }
        }
        
        internal static string Disabled {
            get {
                return ResourceManager.GetString("Disabled", resourceCulture);
            }
        }
        
        internal static string Do_you_need_to_save_it_as_a_document_to_my_local_computer_ {
            get {
                return ResourceManager.GetString("Do you need to save it as a document to my local computer?", resourceCulture);
            }
        }
        
        internal static string EDM_Setting {
            get {
                return ResourceManager.GetString("EDM Setting", resourceCulture);
            }
        }
        
        internal static string Enable_automatic_reset {
            get {
                return ResourceManager.GetString("Enable automatic reset", resourceCulture);
            }
        }
        
        internal static string Enable_External_Device_Monitoring__EDM_ {
            get {
                return ResourceManager.GetString("Enable External Device Monitoring (EDM)", resourceCulture);
            }
        }
        
        internal static string Enable_PIN {
            get {
                return ResourceManager.GetString("Enable PIN", resourceCulture);
            }
        }
        
        internal static string Enabled {
            get {
                return ResourceManager.GetString("Enabled", resourceCulture);
            }
        }
        
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        internal static string FactoryReset {
            get {
                return ResourceManager.GetString("FactoryReset", resourceCulture);
            }
        }
        
        internal static string Find {
            get {
                return ResourceManager.GetString("Find", resourceCulture);
            }
        }
        
        internal static string Firmware_Version_ {
            get {
                return ResourceManager.GetString("Firmware Version:", resourceCulture);
            }
        }
        
        internal static string FirmwareUpgrade {
            get {
                return ResourceManager.GetString("FirmwareUpgrade", resourceCulture);
            }
        }
        
        internal static string ForgetPassword {
            get {
                return ResourceManager.GetString("ForgetPassword", resourceCulture);
            }
        }
        
        internal static string Help {
            get {
                return ResourceManager.GetString("Help", resourceCulture);
            }
        }
        
        internal static string Home {
            get {
                return ResourceManager.GetString("Home", resourceCulture);
            }
        }
        
        internal static string Host_ {
            get {
                return ResourceManager.GetString("Host:", resourceCulture);
            }
        }
        
        internal static string Input_Delay_ {
            get {
                return ResourceManager.GetString("Input Delay:", resourceCulture);
            }
        }
        
        internal static string InterLock_Setting {
            get {
                return ResourceManager.GetString("InterLock Setting", resourceCulture);
            }
        }
        
        internal static string lang {
            get {
                return ResourceManager.GetString("lang", resourceCulture);
            }
        }
        
        internal static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }
        
        internal static string LiDar_Bank_DownLoad {
            get {
                return ResourceManager.GetString("LiDar Bank DownLoad", resourceCulture);
            }
        }
        
        internal static string LiDar_Bank_UpLoad {
            get {
                return ResourceManager.GetString("LiDar Bank UpLoad", resourceCulture);
            }
        }
        
        internal static string LiDAR_IP_ {
            get {
                return ResourceManager.GetString("LiDAR IP:", resourceCulture);
            }
        }
        
        internal static string LiDAR_Web_Page {
            get {
                return ResourceManager.GetString("LiDAR Web Page", resourceCulture);
            }
        }
        
        internal static string Line {
            get {
                return ResourceManager.GetString("Line", resourceCulture);
            }
        }
        
        internal static string Load_the_project_file_from_folder {
            get {
                return ResourceManager.GetString("Load the project file from folder", resourceCulture);
            }
        }
        
        internal static string MaxMuteTime {
            get {
                return ResourceManager.GetString("MaxMuteTime", resourceCulture);
            }
        }
        
        internal static string Min {
            get {
                return ResourceManager.GetString("Min", resourceCulture);
            }
        }
        
        internal static string min_ {
            get {
                return ResourceManager.GetString("min.", resourceCulture);
            }
        }
        
        internal static string Minimum_shutdown_time_ {
            get {
                return ResourceManager.GetString("Minimum shutdown time:", resourceCulture);
            }
        }
        
        internal static string Mode {
            get {
                return ResourceManager.GetString("Mode", resourceCulture);
            }
        }
        
        internal static string Model_ {
            get {
                return ResourceManager.GetString("Model:", resourceCulture);
            }
        }
        
        internal static string Model_ID_ {
            get {
                return ResourceManager.GetString("Model ID:", resourceCulture);
            }
        }
        
        internal static string Modify {
            get {
                return ResourceManager.GetString("Modify", resourceCulture);
            }
        }
        
        internal static string Monitoring {
            get {
                return ResourceManager.GetString("Monitoring", resourceCulture);
            }
        }
        
        internal static string Mute {
            get {
                return ResourceManager.GetString("Mute", resourceCulture);
            }
        }
        
        internal static string MuteInterval {
            get {
                return ResourceManager.GetString("MuteInterval", resourceCulture);
            }
        }
        
        internal static string Name_ {
            get {
                return ResourceManager.GetString("Name:", resourceCulture);
            }
        }
        
        internal static string Net_Config_Recovery {
            get {
                return ResourceManager.GetString("Net Config Recovery", resourceCulture);
            }
        }
        
        internal static string New {
            get {
                return ResourceManager.GetString("New", resourceCulture);
            }
        }
        
        internal static string New_Password {
            get {
                return ResourceManager.GetString("New Password", resourceCulture);
            }
        }
        
        internal static string NEXT {
            get {
                return ResourceManager.GetString("NEXT", resourceCulture);
            }
        }
        
        internal static string No_LiDAR_Found {
            get {
                return ResourceManager.GetString("No LiDAR Found", resourceCulture);
            }
        }
        
        internal static string Not_all_Groups_are_Configured_Continue_ {
            get {
                return ResourceManager.GetString("Not all Groups are Configured,Continue?", resourceCulture);
            }
        }
        
        internal static string Notes_ {
            get {
                return ResourceManager.GetString("Notes:", resourceCulture);
            }
        }
        
        internal static string Offline_Config {
            get {
                return ResourceManager.GetString("Offline Config", resourceCulture);
            }
        }
        
        internal static string Old_Password {
            get {
                return ResourceManager.GetString("Old Password", resourceCulture);
            }
        }
        
        internal static string Online_in_the_network {
            get {
                return ResourceManager.GetString("Online in the network", resourceCulture);
            }
        }
        
        internal static string Open {
            get {
                return ResourceManager.GetString("Open", resourceCulture);
            }
        }
        
        internal static string Open_the_safety_system_configuration_from_the_PC {
            get {
                return ResourceManager.GetString("Open the safety system configuration from the PC", resourceCulture);
            }
        }
        
        internal static string Options {
            get {
                return ResourceManager.GetString("Options", resourceCulture);
            }
        }
        
        internal static string Output_Mode_ {
            get {
                return ResourceManager.GetString("Output Mode:", resourceCulture);
            }
        }
        
        internal static string Output_Option {
            get {
                return ResourceManager.GetString("Output Option", resourceCulture);
            }
        }
        
        internal static string Owner {
            get {
                return ResourceManager.GetString("Owner", resourceCulture);
            }
        }
        
        internal static string PartNo_ {
            get {
                return ResourceManager.GetString("PartNo:", resourceCulture);
            }
        }
        
        internal static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        internal static string Password_ {
            get {
                return ResourceManager.GetString("Password:", resourceCulture);
            }
        }
        
        internal static string Password_Error_ {
            get {
                return ResourceManager.GetString("Password Error!", resourceCulture);
            }
        }
        
        internal static string Password_length_is_4___12__letters_or_numbers {
            get {
                return ResourceManager.GetString("Password length is 4 ~ 12, letters or numbers", resourceCulture);
            }
        }
        
        internal static string Paste {
            get {
                return ResourceManager.GetString("Paste", resourceCulture);
            }
        }
        
        internal static string Points {
            get {
                return ResourceManager.GetString("Points", resourceCulture);
            }
        }
        
        internal static string Polar {
            get {
                return ResourceManager.GetString("Polar", resourceCulture);
            }
        }
        
        internal static string Poly_Fix {
            get {
                return ResourceManager.GetString("Poly Fix", resourceCulture);
            }
        }
        
        internal static string Polygon {
            get {
                return ResourceManager.GetString("Polygon", resourceCulture);
            }
        }
        
        internal static string Programming {
            get {
                return ResourceManager.GetString("Programming", resourceCulture);
            }
        }
        
        internal static string Project {
            get {
                return ResourceManager.GetString("Project", resourceCulture);
            }
        }
        
        internal static string ProjectInfo {
            get {
                return ResourceManager.GetString("ProjectInfo", resourceCulture);
            }
        }
        
        internal static string property {
            get {
                return ResourceManager.GetString("property", resourceCulture);
            }
        }
        
        internal static string Push_Pull_ {
            get {
                return ResourceManager.GetString("Push Pull:", resourceCulture);
            }
        }
        
        internal static string Range {
            get {
                return ResourceManager.GetString("Range", resourceCulture);
            }
        }
        
        internal static string Rect_Fix {
            get {
                return ResourceManager.GetString("Rect Fix", resourceCulture);
            }
        }
        
        internal static string Rectangle {
            get {
                return ResourceManager.GetString("Rectangle", resourceCulture);
            }
        }
        
        internal static string Regional_configuration {
            get {
                return ResourceManager.GetString("Regional configuration", resourceCulture);
            }
        }
        
        internal static string Repeat_Password {
            get {
                return ResourceManager.GetString("Repeat Password", resourceCulture);
            }
        }
        
        internal static string reset {
            get {
                return ResourceManager.GetString("reset", resourceCulture);
            }
        }
        
        internal static string ResetPassword {
            get {
                return ResourceManager.GetString("ResetPassword", resourceCulture);
            }
        }
        
        internal static string Response {
            get {
                return ResourceManager.GetString("Response", resourceCulture);
            }
        }
        
        internal static string ResponseTime {
            get {
                return ResourceManager.GetString("ResponseTime", resourceCulture);
            }
        }
        
        internal static string RestartLock {
            get {
                return ResourceManager.GetString("RestartLock", resourceCulture);
            }
        }
        
        internal static string Restore {
            get {
                return ResourceManager.GetString("Restore", resourceCulture);
            }
        }
        
        internal static string Safety_Designer {
            get {
                return ResourceManager.GetString("Safety Designer", resourceCulture);
            }
        }
        
        internal static string Safety_Designer_Project {
            get {
                return ResourceManager.GetString("Safety Designer Project", resourceCulture);
            }
        }
        
        internal static string Sample {
            get {
                return ResourceManager.GetString("Sample", resourceCulture);
            }
        }
        
        internal static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        internal static string Save_current_project_file_to_folder {
            get {
                return ResourceManager.GetString("Save current project file to folder", resourceCulture);
            }
        }
        
        internal static string Save_SafeAreaBank_to_LiDar {
            get {
                return ResourceManager.GetString("Save SafeAreaBank to LiDar", resourceCulture);
            }
        }
        
        internal static string Save_to_sensor {
            get {
                return ResourceManager.GetString("Save to sensor", resourceCulture);
            }
        }
        
        internal static string SaveAs {
            get {
                return ResourceManager.GetString("SaveAs", resourceCulture);
            }
        }
        
        internal static string Scanner {
            get {
                return ResourceManager.GetString("Scanner", resourceCulture);
            }
        }
        
        internal static string Select_the_connected_liDar_ {
            get {
                return ResourceManager.GetString("Select the connected liDar:", resourceCulture);
            }
        }
        
        internal static string Sensor {
            get {
                return ResourceManager.GetString("Sensor", resourceCulture);
            }
        }
        
        internal static string Separate {
            get {
                return ResourceManager.GetString("Separate", resourceCulture);
            }
        }
        
        internal static string SerialNo_ {
            get {
                return ResourceManager.GetString("SerialNo:", resourceCulture);
            }
        }
        
        internal static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        internal static string Success {
            get {
                return ResourceManager.GetString("Success", resourceCulture);
            }
        }
        
        internal static string Supported_LiDar {
            get {
                return ResourceManager.GetString("Supported LiDar", resourceCulture);
            }
        }
        
        internal static string Task_Selection {
            get {
                return ResourceManager.GetString("Task Selection", resourceCulture);
            }
        }
        
        internal static string Test_Pulse_ {
            get {
                return ResourceManager.GetString("Test Pulse:", resourceCulture);
            }
        }
        
        internal static string Tip__Offline_project_documents_will_be_created {
            get {
                return ResourceManager.GetString("Tip: Offline project documents will be created", resourceCulture);
            }
        }
        
        internal static string Transfer_Finished {
            get {
                return ResourceManager.GetString("Transfer Finished", resourceCulture);
            }
        }
        
        internal static string Unknown_model_code {
            get {
                return ResourceManager.GetString("Unknown model code", resourceCulture);
            }
        }
        
        internal static string Use {
            get {
                return ResourceManager.GetString("Use", resourceCulture);
            }
        }
        
        internal static string UserManual {
            get {
                return ResourceManager.GetString("UserManual", resourceCulture);
            }
        }
        
        internal static string Verify {
            get {
                return ResourceManager.GetString("Verify", resourceCulture);
            }
        }
        
        internal static string View_monitoring_liDar_safety_area_response {
            get {
                return ResourceManager.GetString("View monitoring liDar safety area response", resourceCulture);
            }
        }
        
        internal static string Wire_conn {
            get {
                return ResourceManager.GetString("Wire_conn", resourceCulture);
            }
        }
        
        internal static string Wire_connection {
            get {
                return ResourceManager.GetString("Wire connection", resourceCulture);
            }
        }
        
        internal static string XY {
            get {
                return ResourceManager.GetString("XY", resourceCulture);
            }
        }
        
        internal static string Your_confirmed_password_and_new_password_do_not_match_ {
            get {
                return ResourceManager.GetString("Your confirmed password and new password do not match.", resourceCulture);
            }
        }
        
        internal static string Zoneset {
            get {
                return ResourceManager.GetString("Zoneset", resourceCulture);
            }
        }
    }
}
