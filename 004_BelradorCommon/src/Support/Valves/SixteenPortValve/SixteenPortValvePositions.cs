namespace Belrador.Common.Support.Valves.SixteenPortValve
{
  /// <summary>
  /// Ports of the sixteen-port valve by the gas each one carries; the value is the port number
  /// (normal 0, inlet 1 ... toluene 16). Belrador.IMS.Enums has an enum of the same name with
  /// numbered members (One ... Sixteen); the files of this namespace find this one first.
  /// </summary>
  public enum SixteenPortValvePositions
  {
    normal,
    inlet,
    outlet,
    acetaldehyde,
    acetone,
    acrolein,
    benzene,
    butane,
    cis_2_pentene,
    dma,
    ether,
    formaldehyde,
    i_pentane,
    isoprene,
    n_pentane,
    trans_2_pentene,
    toluene,
    unknown
  }
}
