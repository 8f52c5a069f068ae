-- The vPro out-of-band database, as Storage creates it in a new SQL CE file. Table and column names
-- follow the Linq-to-SQL entities of this assembly. Statements are separated by GO lines.
CREATE TABLE Torritix_OOBTasks (pk_id int IDENTITY(1,1) NOT NULL PRIMARY KEY, task_type tinyint NOT NULL, description nvarchar(256) NULL, status tinyint NOT NULL, scheduled_time datetime NULL, run_now bit NOT NULL, client_name nvarchar(256) NULL, execution_time int NOT NULL, start_time datetime NULL, end_time datetime NULL)
GO
CREATE TABLE Torritix_OOBClients (pk_id int IDENTITY(1,1) NOT NULL PRIMARY KEY, fk_task_id int NOT NULL, network_address nvarchar(256) NOT NULL, result_code tinyint NOT NULL, result_description nvarchar(2048) NULL, result_unavailable_attributes nvarchar(2048) NULL)
GO
CREATE TABLE Torritix_OOBPowerCommands (pk_id int IDENTITY(1,1) NOT NULL PRIMARY KEY, fk_task_id int NOT NULL, power_command tinyint NOT NULL)
GO
CREATE TABLE Torritix_OOBBootConfigs (pk_id int IDENTITY(1,1) NOT NULL PRIMARY KEY, fk_task_id int NOT NULL, persistence tinyint NOT NULL, continue_on_error tinyint NOT NULL, reboot tinyint NOT NULL)
GO
CREATE TABLE Torritix_OOBBootDevices (pk_id int IDENTITY(1,1) NOT NULL PRIMARY KEY, fk_task_id int NOT NULL, boot_device tinyint NOT NULL, boot_order int NOT NULL)
GO
CREATE TABLE Torritix_OOBBIOSConfigs (pk_id int IDENTITY(1,1) NOT NULL PRIMARY KEY, fk_task_id int NOT NULL, continue_on_error tinyint NOT NULL, continue_on_unavailable_attribute tinyint NOT NULL, reboot tinyint NOT NULL)
GO
CREATE TABLE Torritix_OOBBIOSAttributes (pk_id int IDENTITY(1,1) NOT NULL PRIMARY KEY, fk_task_id int NOT NULL, attribute_name nvarchar(256) NOT NULL, attribute_value nvarchar(1024) NULL)
GO
CREATE TABLE Torritix_OOBBIOSConfigPasswords (pk_id int IDENTITY(1,1) NOT NULL PRIMARY KEY, fk_task_id int NOT NULL, admin_password_set tinyint NOT NULL, admin_password nvarchar(512) NULL, admin_password_length_set tinyint NOT NULL, admin_password_min tinyint NULL, admin_password_max tinyint NULL, admin_password_clear tinyint NULL, system_password_set tinyint NOT NULL, system_password nvarchar(512) NULL, system_password_length_set tinyint NOT NULL, system_password_min tinyint NULL, system_password_max tinyint NULL, system_password_clear tinyint NULL, continue_on_error tinyint NOT NULL, reboot tinyint NOT NULL, strong_password_set tinyint NULL, strong_password tinyint NULL, password_min_length_set tinyint NULL, password_min_length tinyint NULL, password_lower_case_required_set tinyint NULL, password_lower_case_required tinyint NULL, password_upper_case_required_set tinyint NULL, password_upper_case_required tinyint NULL, password_digit_required_set tinyint NULL, password_digit_required tinyint NULL, password_special_character_required_set tinyint NULL, password_special_character_required tinyint NULL)
GO
CREATE TABLE Torritix_OOBIntelManageabilityConfigs (pk_id int IDENTITY(1,1) NOT NULL PRIMARY KEY, fk_task_id int NOT NULL, desktop_power_package tinyint NOT NULL, mobile_power_package tinyint NOT NULL)
GO
CREATE TABLE Torritix_OOBSystems (pk_id int IDENTITY(1,1) NOT NULL PRIMARY KEY, network_address nvarchar(256) NOT NULL, last_updated datetime NULL, service_tag nvarchar(64) NULL, asset_tag nvarchar(64) NULL, host_name nvarchar(256) NULL, domain_name nvarchar(256) NULL, firmware_version nvarchar(64) NULL, bios_version nvarchar(64) NULL, machine_model nvarchar(256) NULL, machine_type int NOT NULL, os_version nvarchar(256) NULL)
GO
CREATE TABLE Torritix_OOBIntelManageabilityReports (pk_id int IDENTITY(1,1) NOT NULL PRIMARY KEY, fk_system_id int NOT NULL, last_updated datetime NOT NULL, management_type tinyint NOT NULL, user_consent tinyint NOT NULL, user_consent_timeout smallint NOT NULL, kvm_enabled tinyint NOT NULL, sol_enabled tinyint NOT NULL, ider_enabled tinyint NOT NULL, power_package nvarchar(64) NULL)
GO
CREATE TABLE Torritix_OOBProvisioningReports (pk_id int IDENTITY(1,1) NOT NULL PRIMARY KEY, fk_system_id int NOT NULL, last_updated datetime NOT NULL, mode tinyint NULL, ip_address nvarchar(64) NULL, fqdn nvarchar(256) NULL, prov_date datetime NULL, dns tinyint NULL, host_initiated tinyint NULL, hash_data nvarchar(256) NULL, hash_algorithm tinyint NULL, is_default tinyint NULL, ca_serial_number nvarchar(256) NULL, time_validity_pass tinyint NULL)
GO
CREATE TABLE Torritix_OOBBatteryReports (pk_id int IDENTITY(1,1) NOT NULL PRIMARY KEY, fk_system_id int NOT NULL, last_updated datetime NOT NULL, device_id nvarchar(256) NULL, element_name nvarchar(256) NULL, chemistry int NOT NULL, design_capacity int NOT NULL, full_charge_capacity int NOT NULL, operational_status int NOT NULL, health_state int NOT NULL, enabled_state int NOT NULL, requested_state int NOT NULL, battery_status int NOT NULL, charging_status int NOT NULL, charge_remaining int NOT NULL)
GO
CREATE TABLE Torritix_OOBHwCdDvdReports (pk_id int IDENTITY(1,1) NOT NULL PRIMARY KEY, fk_system_id int NOT NULL, last_updated datetime NOT NULL, cd_dvd_model nvarchar(256) NULL)
GO
CREATE TABLE Torritix_OOBHwHddReports (pk_id int IDENTITY(1,1) NOT NULL PRIMARY KEY, fk_system_id int NOT NULL, last_updated datetime NOT NULL, hdd_model nvarchar(256) NULL, hdd_size int NOT NULL)
GO
CREATE TABLE Torritix_OOBHwMemoryReports (pk_id int IDENTITY(1,1) NOT NULL PRIMARY KEY, fk_system_id int NOT NULL, last_updated datetime NOT NULL, memory_size int NOT NULL, memory_speed int NOT NULL, memory_type int NOT NULL)
GO
CREATE TABLE Torritix_OOBHwNetworkReports (pk_id int IDENTITY(1,1) NOT NULL PRIMARY KEY, fk_system_id int NOT NULL, last_updated datetime NOT NULL, device_id nvarchar(256) NULL, link_technology int NOT NULL, max_speed int NOT NULL, mac_address nvarchar(64) NULL, ip_address nvarchar(64) NULL)
GO
CREATE TABLE Torritix_OOBHwProcessorReports (pk_id int IDENTITY(1,1) NOT NULL PRIMARY KEY, fk_system_id int NOT NULL, last_updated datetime NOT NULL, processor_type int NOT NULL, processor_speed int NOT NULL)
GO
CREATE TABLE Torritix_OOBKvmSettings (pk_id int IDENTITY(1,1) NOT NULL PRIMARY KEY, default_video_screen tinyint NOT NULL, user_consent tinyint NOT NULL, user_consent_timeout smallint NOT NULL, session_timeout smallint NOT NULL, Vnc_license_key nvarchar(256) NULL)
GO
CREATE TABLE Torritix_OOBConnections (pk_id int IDENTITY(1,1) NOT NULL PRIMARY KEY, Username nvarchar(256) NULL, Password nvarchar(2048) NULL, WinUsername nvarchar(256) NULL, WinPassword nvarchar(2048) NULL)
GO
CREATE TABLE Torritix_OOBGlobalSettings (pk_id int IDENTITY(1,1) NOT NULL PRIMARY KEY, setting_name nvarchar(64) NOT NULL, setting_value nvarchar(2048) NULL)
GO
CREATE TABLE v_TORRITIX_AMT_GS_COMPUTER_SYSTEM (pk_id int IDENTITY(1,1) NOT NULL PRIMARY KEY, host_name nvarchar(256) NOT NULL, domain_name nvarchar(256) NULL, model nvarchar(256) NULL, service_tag nvarchar(64) NULL, os_name nvarchar(256) NULL)
