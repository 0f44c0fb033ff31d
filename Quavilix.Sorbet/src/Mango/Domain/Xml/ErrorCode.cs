/*
 * Numeric error codes whose member names carry the message text; the codes fall in a 1000 range
 * (1001–1006) and a 2000 range (2000–2071), and each value is either set explicitly or taken as
 * one more than the member above it.
 */
namespace Mango.Domain.Xml {
    using Mango.Domain;
    using System.Xml.Serialization;


    [System.SerializableAttribute()]
    public enum ErrorCode {
        /// <summary>
        /// First member with no initializer, so it is 0 and is also the value of
        /// default(ErrorCode).
        /// </summary>
        Error_0000,
        /// <summary>
        /// Explicit values start here; nothing is named between 0 and 1001, so casting such an int
        /// yields an unnamed value.
        /// </summary>
        Error_1001_System_Error____X = 1001,
        Error_1002_Invalid_XML____X = 1002,
        Error_1003_Unexpected_XML_content___X = 1003,
        Error_1004_Attempt_to_update_a_cross_account_record__Permission_denied_ = 1004,
        Error_1005_XmlId_must_be_specified_ = 1005,
        Error_1006_Multiple_errors_occured_during_the_operation_ = 1006,
        /// <summary>
        /// The second range begins at 2000, leaving 1007 to 1999 without any named code.
        /// </summary>
        Error_2000_Invalid_authentication_parameters_ = 2000,
        Error_2001_Unauthenticated_access__Permission_denied_ = 2001,
        Error_2002_The_account_key__X__is_invalid_ = 2002,
        Error_2003_Invalid_user_name_or_password_ = 2003,
        Error_2004_The_user_account_for__X__has_been_locked_ = 2004,
        Error_2005_The_licence_for_this_user_device_is_not_valid_ = 2005,
        Error_2006_The_account_key__X__is_already_in_use_ = 2006,
        Error_2007_The_login_name__X__is_already_in_use_ = 2007,
        Error_2008_Attempt_to_update_an_unknown_item = 2008,
        Error_2009_The_user_is_not_a_member_of_the__X__role_required_to_perform_this_operation__Permission_denied_ = 2009,
        Error_2010_The_code__X__is_already_in_use_ = 2010,
        Error_2011_The_name__X__is_already_in_use_ = 2011,
        Error_2012_Attempt_to_use_a_step_on_Smart_Task__X__that_does_not_belong_to_the_Smart_Task__Permission_denied_ = 2012,
        Error_2013_Attempt_to_update_the_navigation_on_Smart_Task__X__to_a_step_on_a_different_Smart_Task__Permission_denied_ = 2013,
        Error_2014_The_Smart_Task__X__cannot_be_modified_because_tasks_have_been_created_against_it_ = 2014,
        Error_2015_Attempt_to_update_the_navigation_on_Smart_Task__X__to_a_step_that_does_not_exist_ = 2015,
        Error_2016_Unrecognized_Visual_Element_type_ = 2016,
        Error_2017_Attempt_to_update_a_visual_element_on_Smart_Task__X__that_is_on_a_different_step__Permission_denied_ = 2017,
        Error_2018_Attempt_to_update_the_navigation_on_Smart_Task__X__using_a_visual_element_on_a_different_step__Permission_denied_ = 2018,
        Error_2019_Attempt_to_update_the_navigation_on_Smart_Task__X__using_a_visual_element_that_does_not_exist_ = 2019,
        Error_2020_Attempt_to_update_a_task_list__X__where_the_task_or_list_does_not_exist_ = 2020,
        Error_2021_Attempt_to_update_a_step__X__on_a_Smart_Task_that_does_not_exist_ = 2021,
        Error_2022_The_login_name__X__does_not_exist_ = 2022,
        Error_2023_Attempt_to_supply_a_response_to_a_task_that_does_not_exist_ = 2023,
        Error_2024_Attempt_to_supply_a_response_to_a_task_step_that_does_not_exist_ = 2024,
        Error_2025_Attempt_to_supply_to_response_to_a_task_step_visual_element_that_does_not_exist_ = 2025,
        Error_2026_Attempt_to_modify_a_user_s_membership_of_role__X__that_does_not_exist_ = 2026,
        Error_2027_Attempt_to_update_Smart_Task_list_for_a_user_that_does_not_exist_ = 2027,
        Error_2028_Attempt_to_update_a_Smart_Task_list_for_a_Smart_Task_that_does_not_exist_ = 2028,
        /// <summary>
        /// Set explicitly to 2030 straight after 2028, so no member has 2029 and Enum.IsDefined
        /// returns false for that number.
        /// </summary>
        Error_2030_Attempt_to_add_a_task_based_on_a_Smart_Task_that_does_not_exist_ = 2030,
        Error_2031_The_task_list__X__cannot_be_modified_because_it_has_been_locked_ = 2031,
        Error_2032_Attempt_to_access_a_task_list__X__that_does_not_exist_ = 2032,
        Error_2033_Attempt_to_access_a_task__X__that_does_not_exist_ = 2033,
        Error_2034_The_task_cannot_be_added_to_list__X__because_the_task_is_in_a_list_that_has_been_locked_ = 2034,
        Error_2035_The_task__X__cannot_be_modified_because_it_is_in_a_list_that_has_been_locked_ = 2035,
        Error_2036_The_task__X__cannot_be_modified_because_it_is_in_a_group_that_has_been_locked_ = 2036,
        Error_2037_The_Smart_Task__X__specifies_a_start_step_that_does_not_exist_on_the_Smart_Task_ = 2037,
        Error_2038_The_Smart_Task__X__specifies_a_cancel_step_that_does_not_exist_on_the_Smart_Task_ = 2038,
        Error_2039_The_task_group__X__cannot_be_modified_because_it_has_been_locked_ = 2039,
        Error_2040_Task__X__cannot_be_added_to_a_group_becuase_it_is_not_in_a_task_list__Tasks_must_be_in_a_list_before_they_can_be_grouped_ = 2040,
        Error_2041_The_task_group__X__cannot_be_modified_because_the_task_is_in_a_list_that_has_been_locked_ = 2041,
        Error_2042_Attempt_to_update_a_task_group__X__where_the_task_or_group_does_not_exist_ = 2042,
        /// <summary>
        /// No initializer, so this takes 2042 + 1 = 2043, matching its name; inserting a member
        /// above it without a value would shift this code.
        /// </summary>
        Error_2043_Task_cannot_be_added_to_group__X__because_group_locked,
        Error_2044_Attempt_to_access_a_task_group__X__that_does_not_exist_ = 2044,
        Error_2045_The_task_cannot_be_added_to_group__X__because_it_is_not_in_the_same_tError_2045_Task_cannot_be_added_to_group__because_in_the_same_task_list_ = 2045,
        /// <summary>
        /// Implicit: it follows the explicit 2045, so it is 2046.
        /// </summary>
        Error_2046_Task_list_cannot_be_issued_because_not_been_assigned_a_user,
        Error_2047_The_task_list_has_already_been_issued_ = 2047,
        /// <summary>
        /// Implicit run: 2047 + 1 = 2048, then 2049 through 2053 on the lines below, ending exactly
        /// where the explicit 2054 resumes, so no two members share a value.
        /// </summary>
        Error_2048_The_visual_elements_default_value_too_big,
        Error_2049_The_visual_element_s_value_list_too_big,
        Error_2050_The_task_cannot_be_created_being_assigned_is_inactive,
        Error_2051_The_licence_for_account__X__has_expired,
        Error_2052_maximum_no_of_device_connections_exceeded,
        Error_2053_step_does_not_belong_to_the_Task_it_was_defined,
        /// <summary>
        /// Explicit 2054 follows the implicit 2048–2053 run; C# allows duplicate enum values, so a
        /// longer run above would collide with this code without any compile error.
        /// </summary>
        Error_2054_The_account__X__has_been_deactivated_ = 2054,
        Error_2055_The_task__X__cannot_be_modified_because_it_is_already_closed_ = 2055,
        Error_2056_Unrecogized_notification_source_type_ = 2056,
        Error_2057_The_old_password_is_incorrect_ = 2057,
        Error_2058_A_definition_for_the_custom_field__X__cannot_be_found_ = 2058,
        Error_2059_Custom_field__X__does_not_allow_a_null_value_ = 2059,
        /// <summary>
        /// Implicit: one more than 2059, so 2060; 2061 and 2062 follow before the explicit 2063.
        /// </summary>
        Error_2060_value_for_custom_field_does_not_match_the_validation_criteria,
        Error_2061_Custom_field_incorrect_data_type,
        Error_2062_Attempt_to_access_a_Tasking_item_that_does_not_exist,
        /// <summary>
        /// Explicit 2063 anchors the count again for the implicit members after it.
        /// </summary>
        Error_2063_Internal_authentication_error_ = 2063,
        /// <summary>
        /// Implicit from here to the end: 2064 after 2063, counting up by one per member.
        /// </summary>
        Error_2064_Attempt_to__set_a_user_to_no_roles,
        Error_2065_customerCode_does_not_exist,
        Error_2066_checkpointCode_does_not_exist,
        Error_2067_checkpointCode_does_not_belong_to_indicated_customer,
	    Error_2068_checkpointCode_is_not_a_customer_unassigned_checkpoint,
        Error_2069_Attempt_to_update_code,
        Error_2070_step_does_not_contain_either_Navigation_Or_VisualElement,
	    /// <summary>
	    /// Last member, 2071; a new code appended without a value would get 2072.
	    /// </summary>
	    Error_2071_no_checkpoint_found_belonging_to_indicated_customer,
    }
}
