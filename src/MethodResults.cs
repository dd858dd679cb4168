using System.Collections.Generic;

internal class MethodResults {
  public MethodResults() {
    results_ = new List<MethodResult>();
    nextId_ = 0;
  }
    
  public uint AddResult(object result) {
    MethodResult r = default(MethodResult);
    // Pre-increment makes the first ticket 1, so 0 is never issued.
    r.id = ++nextId_;
    r.result = result;
    results_.Add(r);
    return nextId_;
  }

  public object GetResult(uint id) {
    foreach (MethodResult v in results_) {
      if (v.id == id) {
        return v.result;
      }
    }
    return null;
  }

  public void RemoveResult(uint id) {
    foreach (MethodResult v in results_) {
      if (v.id == id) {
        // The break is required: continuing the foreach after Remove would throw.
        results_.Remove(v);
        break;
      }
    }
  }
    
  private readonly List<MethodResult> results_;
  private uint nextId_;
};
