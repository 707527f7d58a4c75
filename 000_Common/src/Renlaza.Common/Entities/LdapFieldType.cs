namespace Renlaza.Common.Entities
{
    /// <summary>
    /// Campo del usuario Renlaza al que se asigna un atributo del LDAP
    /// </summary>
    public enum LdapFieldType
    {
        ExternalId,
        UserName,
        Email,
        NameField,
        ImmediateBoss,
        Identification,
        Department,
        DepartmentNode,
        Position,
        PhoneNumber,
        OfficePhoneNumber,
        OfficePhoneNumber2,
        FaxNumber,
        MobileNumber,
        Company,
        CountryCode,
        City,
        Address,
        OfficeLocation,
        GroupName
    }
}
